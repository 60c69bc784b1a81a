/*
 * A split-screen camera that orbits its parent and zooms along its own local z. It is driven by an
 * IInputDevice given in Initialize, which must run before the first Update. Each frame, input adds
 * to a rotation speed and a zoom speed, which then decay toward zero and are capped, so motion
 * eases in and coasts after input stops. Screenshake jitters the local position in a coroutine,
 * and calls made during a shake add to it.
 */
using System.Collections;
using UnityEngine;

public class OrbitCamera : MonoBehaviour
{
    private const float RotateAcceleration = 15f;
    private const float RotateDeceleration = 7.5f;
    private const float MaxSpeed = 1.5f;

    private const float ZoomAcceleration = 5f;
    private const float MaxZoomSpeed = 2.5f;
    private const float MaxZoomDistance = -2f;
    private const float MinZoomDistance = -10f;

    [SerializeField] private Camera _camera;

    private IInputDevice _inputDevice;

    private Vector2 _rotateSpeed;
    private float _zoomSpeed;

    private float _screenshakeIntensity;
    private float _screenshakeTime;

    public void Initialize(IInputDevice inputDevice, bool left)
    {
        _inputDevice = inputDevice;

        // Takes the left or right half of the screen at full height.
        _camera.rect = new Rect(left ? 0f : 0.5f, 0f, 0.5f, 1f);
    }

    public void Screenshake(float intensity, float length)
    {
        if (_screenshakeTime > 0f)
        {
            // During a shake, intensities add up and the shake lasts as long as the longer of the
            // remaining and requested times.
            _screenshakeIntensity += intensity;
            _screenshakeTime = Mathf.Max(_screenshakeTime, length);
        }
        else
        {
            _screenshakeTime = length;
            _screenshakeIntensity = intensity;
            StartCoroutine(ScreenshakeRoutine());
        }
    }

    private void Update()
    {
        // At 60 fps with the stick held, each frame adds 15/60 = 0.25 and decay removes 0.125, so
        // the speed reaches the 1.5 cap after about 12 frames. The speed is applied per frame in
        // Euler degrees: vertical input turns about x and horizontal input about y.
        _rotateSpeed = new Vector3(
            DecreaseRotationSpeed(_rotateSpeed.x - _inputDevice.GetVertical() * Time.deltaTime * RotateAcceleration),
            DecreaseRotationSpeed(_rotateSpeed.y - _inputDevice.GetHorizontal() * Time.deltaTime * RotateAcceleration)
        );
        transform.parent.Rotate(_rotateSpeed);

        // Zoom moves the camera along its local z, kept between the two distances.
        _zoomSpeed = DecreaseZoomSpeed(_zoomSpeed + _inputDevice.GetZoom() * Time.deltaTime * ZoomAcceleration);
        Vector3 position = transform.localPosition;
        // Keeps z between -10 and -2.
        position.z = Mathf.Clamp(position.z + _zoomSpeed * Time.deltaTime, MinZoomDistance, MaxZoomDistance);
        transform.localPosition = position;
    }

    private float DecreaseRotationSpeed(float speed)
    {
        return Mathf.Clamp(Mathf.MoveTowards(speed, 0f, RotateDeceleration * Time.deltaTime), -MaxSpeed, MaxSpeed);
    }

    private float DecreaseZoomSpeed(float speed)
    {
        return Mathf.Clamp(Mathf.MoveTowards(speed, 0f, _inputDevice.ZoomDeceleration * Time.deltaTime), -MaxZoomSpeed, MaxZoomSpeed);
    }

    private IEnumerator ScreenshakeRoutine()
    {
        // The position is captured when the shake starts and restored once the timer reaches zero.
        Vector3 startPosition = transform.localPosition;
        while (_screenshakeTime > 0f)
        {
            transform.localPosition = startPosition + Random.insideUnitSphere * _screenshakeIntensity;

            _screenshakeTime -= Time.deltaTime;

            yield return null;
        }

        transform.localPosition = startPosition;
    }
}
