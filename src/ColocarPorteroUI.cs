/*
 * Moves this UI object to the placement point, offset by -10 on the z axis.
 */
using UnityEngine;

public class ColocarPorteroUI : MonoBehaviour {

    public GameObject puntoColocarPortero;
    private void Start()
    {
        transform.position = puntoColocarPortero.transform.position + new Vector3(0, 0, -10);
    }
}
