/*
 * Keeps the goalkeeper's colliders active only for GOOD and PERFECT saves. Any other grade
 * disables every collider in the array, and each new shot from LevelManager re-enables them all.
 */
using UnityEngine;

public class GKCollisionManager : MonoBehaviour
{
    public GameObject[] colliders;
    void OnEnable()
    {
        PointsManager.onParada += OnParada;
        LevelManager.onNextShoot += ActivateColliders;
    }

    void OnDisable()
    {
        PointsManager.onParada -= OnParada;
        LevelManager.onNextShoot -= ActivateColliders;
    }
    void OnParada(PARADA parada)
    {
        if (parada != PARADA.GOOD && parada != PARADA.PERFECT)
        {
            foreach (GameObject col in colliders)
            {
                col.SetActive(false);
            }
        }
    }

    void ActivateColliders()
    {
        foreach (GameObject col in colliders)
        {
            col.SetActive(true);
        }
    }
}
