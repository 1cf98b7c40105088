using UnityEngine;

public class RotateTouching : MonoBehaviour
{

    public Transform thingToRotate;
    private Vector3 mousePos;
    private bool touching;
    private bool _movedBack;
    private const float speed = 0.3f;

    public Camera MyCamera;

    void Awake()
    {
        if (MyCamera == null)
        {
            MyCamera = Camera.main;
        }
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            Ray ray = MyCamera.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit, 100.0f))
            {
                if (hit.collider.tag == "TouchCollider")
                {
                    // The model moves 5 units back in z on press and returns on release. The press
                    // move is skipped while the tutorial info is showing, and the release move
                    // follows the press, so a state change between them leaves no offset.
                    if (!touching)
                    {
                        _movedBack = !HomeTutorialManager.GetShowingVestuarioInfo();
                        if(_movedBack)
                            thingToRotate.position -= new Vector3(0, 0, 5);
                    }
                    touching = true;
                    mousePos = Input.mousePosition;
                }
            }
        }
        else if (!Input.GetMouseButton(0))
        {
            if (touching)
            {
                if(_movedBack)
                    thingToRotate.position += new Vector3(0, 0, 5);
            }
            touching = false;
        }
        if (touching)
        {
            // The delta is measured from the previous frame rather than from the press, so
            // rotation follows the drag speed: 100 px in one frame turns the model 30 degrees.
            Vector3 delta = Input.mousePosition - mousePos;
            mousePos = Input.mousePosition;

            thingToRotate.eulerAngles -= new Vector3(0, delta.x * speed, 0);
        }
    }
}
