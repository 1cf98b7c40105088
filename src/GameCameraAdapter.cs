/*
 * At start, moves the camera half a unit backward along its view when screen width over height is
 * under 1.4, e.g. 1024x768 gives 1.33.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class GameCameraAdapter : MonoBehaviour {

    Transform camTransform;

    private void Awake()
    {
        camTransform = GetComponent<Transform>();
    }

    private void Start()
    {
        double aspect = 1.0d * Screen.width / Screen.height;
        //7/5=1.4 ipad
        if (aspect < 1.4f)
        {
            camTransform.position += -camTransform.forward * .5f;
        }
    }
}
