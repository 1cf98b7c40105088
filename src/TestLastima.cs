/*
 * On start, sets the Animator's Blend parameter to a random whole number from 0 to 4, since
 * integer Random.Range excludes 5.
 */
using UnityEngine;

public class TestLastima : MonoBehaviour
{
    Animator test;
    void Start()
    {
        test = GetComponent<Animator>();
        test.SetFloat("Blend", Random.Range(0, 5));
    }
}
