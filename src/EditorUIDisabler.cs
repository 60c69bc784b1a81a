/*
 * A MonoBehaviour holding a CanvasGroup reference assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EditorUIDisabler : MonoBehaviour
{
    [SerializeField]
    private CanvasGroup _canvasGroup;

    void Update()
    {
    }
}
