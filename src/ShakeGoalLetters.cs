/*
 * Collects every active ObjectShake at Awake. ShakeThings shakes each of them for one second.
 */
using UnityEngine;

public class ShakeGoalLetters : MonoBehaviour
{
    private ObjectShake[] objects;

    void Awake()
    {
        objects = FindObjectsOfType<ObjectShake>();
    }

    public void ShakeThings()
    {
        for (int i = 0; i < objects.Length; i++)
        {
            objects[i].ShakeThing(1);
        }
    }
}
