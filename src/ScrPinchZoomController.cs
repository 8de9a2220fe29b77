/*
 * Turns a two-finger pinch into either camera zoom or UnityEvents. Each frame with exactly two
 * touches, it compares the finger spacing now with last frame's. If CallEvent.active, the camera
 * is left untouched and plus or mines fires whenever both fingers have travelled disNeededCall
 * from their start points. Otherwise the spacing change, scaled by the zoomSpeed for the current
 * projection, adjusts orthographic size or field of view within that state's limit.
 */
using UnityEngine;
using UnityEngine.Events;

public class ScrPinchZoomController : MonoBehaviour
{
    public CamStateDataStruct camStatePrespective;
    public CamStateDataStruct camStateOrtho;
    [Tooltip("If use this , camStates are deactive")]
    public CallEventStruct CallEvent;
    protected Camera cam;
    protected void Awake()
    {
        cam = GetComponent<Camera>();
    }
    protected void Update()
    {
        if (Input.touchCount == 2)
        {
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);


            if (touchOne.phase == TouchPhase.Began || touchZero.phase == TouchPhase.Began)
            {
                // Start points reset when either finger lands, so event travel is measured from
                // the pinch start.
                CallEvent.disStartZero = touchZero.position;
                CallEvent.disStartOne = touchOne.position;
            }

            // deltaPosition is the movement since last frame, so subtracting it gives last frame's
            // position.
            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // Example: fingers 200 px apart last frame and 180 now give 20, a pinch in; spreading
            // apart gives a negative value.
            float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

            if (CallEvent.active)
            {
                if (CheckMovingTouch(touchZero.phase) && CheckMovingTouch(touchOne.phase))
                {
                    float disTouchZero = Vector2.Distance(touchZero.position, CallEvent.disStartZero);
                    float disTouchOne = Vector2.Distance(touchOne.position, CallEvent.disStartOne);
                    if (Mathf.Sign(disTouchZero) != Mathf.Sign(disTouchOne))
                        return;
                    if (Mathf.Abs(disTouchZero) >= CallEvent.disNeededCall && Mathf.Abs(disTouchOne) > CallEvent.disNeededCall)
                    {
                        // Moving the start points means each further event needs another full
                        // disNeededCall of travel per finger.
                        CallEvent.disStartZero = touchZero.position;
                        CallEvent.disStartOne = touchOne.position;
                        // A zero difference fires neither event.
                        if (deltaMagnitudeDiff > 0)
                        {
                            // event plus
                            CallEvent.plus.Invoke();
                        }
                        else if (Mathf.Sign(deltaMagnitudeDiff) == -1)
                        {
                            // event mines
                            CallEvent.mines.Invoke();
                        }
                    }
                }
                // Returning here skips zoom entirely while events are active.
                return;
            }
            if (cam.orthographic)
            {
                // Pinching in gives a positive difference, which enlarges the size and widens the
                // view.
                cam.orthographicSize += deltaMagnitudeDiff * camStateOrtho.zoomSpeed;

                // A 0.1 floor is applied first, then the configured range.
                cam.orthographicSize = Mathf.Max(cam.orthographicSize, 0.1f);
                cam.orthographicSize = Mathf.Clamp(cam.orthographicSize, camStateOrtho.limit.x, camStateOrtho.limit.y);
            }
            else
            {
                cam.fieldOfView += deltaMagnitudeDiff * camStatePrespective.zoomSpeed;
                // Keeps field of view within 0.1 to 179.9 degrees before the configured range is
                // applied.
                cam.fieldOfView = Mathf.Clamp(cam.fieldOfView, 0.1f, 179.9f);
                cam.fieldOfView = Mathf.Clamp(cam.fieldOfView, camStatePrespective.limit.x, camStatePrespective.limit.y);
            }
        }
    }

    private bool CheckMovingTouch(TouchPhase phase)
    {
        // Moved, Stationary and Ended phases count; Began is excluded because the start points
        // were just reset that frame.
        return phase != TouchPhase.Began && phase != TouchPhase.Canceled;
    }



    [System.Serializable]
    public struct CallEventStruct
    {
        public bool active;
        [HideInInspector]
        public Vector2 disStartZero;
        [HideInInspector]
        public Vector2 disStartOne;
        /// <summary>
        /// The minimum travel per finger, in screen pixels, before an event fires.
        /// </summary>
        public float disNeededCall;
        public UnityEvent plus;
        public UnityEvent mines;
    }

    [System.Serializable]
    public struct CamStateDataStruct
    {
        /// <summary>
        /// x is the lower bound and y the upper bound for the clamp.
        /// </summary>
        public Vector2 limit;
        public float zoomSpeed;
    }
}
