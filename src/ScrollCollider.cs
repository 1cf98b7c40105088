/*
 * Scrolls a RectTransform vertically by dragging over this object's collider, and hands quick
 * horizontal flicks to ScrollMagnet. A press that hits the collider starts a drag; each held frame
 * moves the scroll by the vertical change since the last frame. On release, a short gesture whose
 * last horizontal change exceeds minDiff steps to another position; otherwise the magnet snaps.
 */
using UnityEngine;

public class ScrollCollider : MonoBehaviour
{
    Collider col;
    public RectTransform scroll;
    public Camera inputCamera;
    public float speed;
    public float minDiff;
    public float maxGestureTime;
    private float _gestureStartTime;

    Vector3 beginDragPos;
    Vector3 currentDragPos;

    bool _dragging;

    float _lastDiff;

    public ScrollMagnet scrollMagnet;

    void Start()
    {
        // Integer division, so a 1080-pixel-wide screen gives 2; this and speed override inspector
        // values.
        this.minDiff = Screen.width / 400;
        this.speed = 0.5f;
        this.col = GetComponent<Collider>();
        this._dragging = false;
    }

    void Update()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            Vector3 begin = Input.GetTouch(0).position;

            Ray ray = inputCamera.ScreenPointToRay(begin);
            RaycastHit hit;
            if (col.Raycast(ray, out hit, 100))
            {
                this._gestureStartTime = Time.time;
                this._dragging = true;
                this.beginDragPos = begin;
            }

            this._lastDiff = 0f;
        }


        else if (Input.GetButton("Fire1"))
        {
            if (_dragging)
            {
                Vector3 current = Input.GetTouch(0).position;

                this.currentDragPos = current;

                if (Mathf.Abs(currentDragPos.y - beginDragPos.y) > minDiff)
                {
                    this.scroll.localPosition += new Vector3(0, (currentDragPos.y - beginDragPos.y) * speed, 0);
                    // Going below zero resets the whole position, including x, to zero.
                    if (this.scroll.localPosition.y < 0)
                    {
                        this.scroll.localPosition = Vector3.zero;
                    }
                }

                // Only the last frame's horizontal change is kept, because beginDragPos moves on
                // each frame.
                this._lastDiff = currentDragPos.x - beginDragPos.x;
                this.beginDragPos = this.currentDragPos;
            }

        }

        else if (Input.GetButtonUp("Fire1"))
        {
            this._dragging = false;
            if ((Time.time - this._gestureStartTime < this.maxGestureTime) && Mathf.Abs(_lastDiff) > minDiff)
            {
                // A leftward final movement (negative) passes true.
                this.scrollMagnet.GoToNextPosition(_lastDiff < 0);
            }
            else
            {
                this.scrollMagnet.UpdatePosition();
            }
            this._lastDiff = 0;
        }
    }
}
