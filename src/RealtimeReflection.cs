/*
 * Each frame places this object's ReflectionProbe at the main camera's position mirrored across
 * the y = 0 plane and re-renders it.
 */
using UnityEngine;

public class RealtimeReflection : MonoBehaviour
{
    private ReflectionProbe probe;

    private void Awake()
    {
        probe = GetComponent<ReflectionProbe>();
    }

    private void Update()
    {
        probe.transform.position = new Vector3(Camera.main.transform.position.x,
            -Camera.main.transform.position.y,
            Camera.main.transform.position.z);
        probe.RenderProbe();
    }
}
