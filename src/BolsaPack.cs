using UnityEngine;

// Bags inside a shop pack: cantidad bags of tier (0 Bronce, 1 Plata, 2 Oro, 3 Legendario).
[System.Serializable]
public class BolsaPack
{
    [SerializeField] public ProtectedInt tier;
    [SerializeField] public ProtectedInt cantidad;
}
