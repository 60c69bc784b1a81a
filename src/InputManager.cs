using UnityEngine;
using UnityEngine.EventSystems;

public class InputManager : MonoBehaviour
{
    private const int DefaultPixelDragThreshold = 10;
    private const float ReferenceDPI = 160f;

    [SerializeField]
    private StandaloneInputModule _inputModule;
    [SerializeField]
    private EventSystem _eventSystem;

    public StandaloneInputModule InputModule => _inputModule;

    private void Awake()
    {
        Init();
    }

    public void Init()
    {
        // Here we set the drag threshold for all devices. 
        // It's a very low number for an "Iphone" dpi, but for higher dpi's it's a good way
        // to get a more accurate number since we don't have any API that tells us how big a fingertip actually is.
        _eventSystem.pixelDragThreshold = Mathf.Max(DefaultPixelDragThreshold, Mathf.RoundToInt(DefaultPixelDragThreshold * (Screen.dpi / ReferenceDPI)));
    }
}
