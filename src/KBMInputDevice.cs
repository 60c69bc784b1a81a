/*
 * The keyboard-and-mouse counterpart of the gamepad device, always reported as connected. A and D,
 * and W and S, each give -1, 0 or 1, with W giving -1 to match the gamepad's negated vertical. The
 * mouse axes aim, the scroll wheel zooms, Q and E select and the left mouse button fires.
 */
using UnityEngine;

public class KBMInputDevice : IInputDevice
{
    public float ZoomDeceleration => 2f;
    public bool Connected => true;

    public float GetHorizontal()
    {
        return (Input.GetKey(KeyCode.A) ? -1f : 0f) + (Input.GetKey(KeyCode.D) ? 1f : 0f);
    }

    public float GetVertical()
    {
        return (Input.GetKey(KeyCode.W) ? -1f : 0f) + (Input.GetKey(KeyCode.S) ? 1f : 0f);
    }

    public float GetAimHorizontal()
    {
        return Input.GetAxis("Mouse X");
    }

    public float GetAimVertical()
    {
        return Input.GetAxis("Mouse Y");
    }

    public float GetZoom()
    {
        return Input.mouseScrollDelta.y;
    }

    public bool GetSelectLeft()
    {
        return Input.GetKey(KeyCode.Q);
    }

    public bool GetSelectRight()
    {
        return Input.GetKey(KeyCode.E);
    }

    public bool GetFire()
    {
        return Input.GetMouseButton(0) || Input.GetMouseButtonDown(0);
    }
}
