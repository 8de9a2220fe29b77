/*
 * Pans the object it sits on by left-mouse drags each LateUpdate, easing toward the dragged
 * position and clamping world X and Z to the configured ranges. Drag pixels map one-to-one to X/Z
 * units, with optional inversion and axis swap. GoToEnemy and GoToPlayer set a destination that
 * TargetToPoint then approaches each frame, after the drag step has run.
 */
using UnityEngine;
using UnityEngine.UI;
using PolicePatrol.UI;

public sealed class ScrCameraController : MonoBehaviour
{
    [SerializeField]
    private float speedMove;
    [SerializeField]
    private Vector2 XLimit;
    [SerializeField]
    private Vector2 ZLimit;
    private Transform tr = null;
    [SerializeField]
    private bool swapMove;
    [SerializeField]
    private bool signChange;
    private int signChangeValue;
    private bool gotoPoint;
    private Vector3 newpos;
    private Vector2 lastPoint;
    private Vector3 dragLeft;

    protected void Awake()
    {
        tr = transform;
        // This -1 or 1 multiplier is applied to every drag offset and is read only here, so
        // changing signChange after Awake has no effect.
        signChangeValue = signChange ? -1 : 1;
        newpos = new Vector3(0, 0, 0);
    }
    protected void LateUpdate()
    {
        Logic();
        CameraMovement();
        if (gotoPoint)
            TargetToPoint();
    }
    void Logic()
    {
    }
    void CameraMovement()
    {
        Vector3 newCamPosition = tr.localPosition;
        Vector3 inputCamera = Input.mousePosition;
        // The part of earlier drags that the lerp has not covered yet is kept, so the whole drag
        // is applied.
        newCamPosition = tr.localPosition + dragLeft;

        if (Input.GetMouseButtonDown(0))
        {
            lastPoint = Input.mousePosition;
        }

        // The 0.5 pixel threshold ignores jitter, and lastPoint only moves past it, so tiny
        // movements add up until they cross it.
        if (Input.GetMouseButton(0) && Vector2.Distance(lastPoint, Input.mousePosition) > 0.5f )
        {
            if (!swapMove)
            {
                // Example: dragging 10 pixels right with signChangeValue 1 shifts the target 10
                // units toward negative X.
                newCamPosition.x += (lastPoint.x - Input.mousePosition.x) * signChangeValue;
                newCamPosition.z += (lastPoint.y - Input.mousePosition.y) * signChangeValue;
            }
            else
            {
                // With the swap, vertical mouse motion drives X and horizontal motion drives Z.
                newCamPosition.x -= (lastPoint.y - Input.mousePosition.y) * signChangeValue;
                newCamPosition.z += (lastPoint.x - Input.mousePosition.x) * signChangeValue;
            }
            lastPoint = Input.mousePosition;
        }
        // Unscaled delta time keeps panning working while game time is paused; with speedMove 10
        // at 0.02 s, 20% of the gap is covered this frame.
        tr.localPosition = Vector3.Lerp(tr.localPosition, newCamPosition, speedMove * TimeManager.deltaTimeUnscaleTime);
        dragLeft = newCamPosition - tr.localPosition;
        // The clamp is on world position, after the local move.
        tr.position = new Vector3(Mathf.Clamp(transform.position.x, XLimit.x , XLimit.y), tr.position.y, Mathf.Clamp(transform.position.z, ZLimit.x, ZLimit.y));
    }

    public void Reset()
    {
        tr.localPosition = Vector3.zero;
    }

    public void GoToEnemy()
    {
        // Without an arrow target, the camera keeps its current state.
        if (UIHUDController.Instance.ArrowManager.target)
            newpos = UIHUDController.Instance.ArrowManager.target.position;
        else return;
        // Keeping the current height means only the horizontal position changes.
        newpos.y = tr.position.y;
        gotoPoint = true;
    }
    public void GoToPlayer()
    {
        newpos = transform.parent.transform.position;
        newpos.y = tr.position.y;
        gotoPoint = true;
    }
    void TargetToPoint()
    {
        // This covers 20% of the remaining distance per frame regardless of frame time, and stops
        // once within 10 units.
        if (Vector3.Distance(tr.position, newpos) > 10f) tr.position = Vector3.Lerp(tr.position, newpos, 0.2f);
        else gotoPoint = false;
    }

}
