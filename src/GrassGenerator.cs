/*
 * Holds a grass material and fetches the current level's info from GameManager.
 */
using UnityEngine;

public class GrassGenerator : MonoBehaviour
{
    public Material grassMat;

    void Awake()
    {

    }

    void GenerateRandomGrass()
    {
        LevelInfo level = GameManager.Instance.GetCurrentLevelInfo();
    }
}
