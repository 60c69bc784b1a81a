/*
 * Turns Unity's pause and quit callbacks into two events: pausing or quitting raises
 * LeftApplicationEvent, and resuming raises ReturnedToApplicationEvent. Each raise checks for null
 * first, since an event with no subscribers is null.
 */
using UnityEngine;

public class ApplicationLifecycle : MonoBehaviour
{
    public delegate void ApplicationStateChangedHandler();

    public event ApplicationStateChangedHandler LeftApplicationEvent;
    public event ApplicationStateChangedHandler ReturnedToApplicationEvent;

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            if (LeftApplicationEvent != null)
                LeftApplicationEvent();
        }
        else
        {
            if (ReturnedToApplicationEvent != null)
                ReturnedToApplicationEvent();
        }
    }

    private void OnApplicationQuit()
    {
        if (LeftApplicationEvent != null)
            LeftApplicationEvent();
    }
}
