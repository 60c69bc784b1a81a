// Stand-in for Unity's built-in components and services (camera, physics raycasts, audio, renderers, UI, input, scenes, files), with no output of their own.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class SerializeField : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    public class CreateAssetMenuAttribute : Attribute { }

    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }
    public class CanvasGroup : Component { }
    public class SpriteRenderer : Component { public Sprite sprite { get; set; } }
    public class MeshRenderer : Component { public Material sharedMaterial { get; set; } }
    public class ReflectionProbe : Behaviour { public int RenderProbe() => 0; }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>The speaker's stand-in prints a line for each sound it starts.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine($"[sound] {clip?.name} {volume:0.##}{(loop ? " loop" : "")}");
        }

        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) => Console.WriteLine($"[sound] {oneShot?.name} {volume * volumeScale:0.##}");
    }

    public class Canvas : Behaviour { public Camera worldCamera { get; set; } }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Here this is the first enabled live camera; Unity's is the first enabled one tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => Engine.LiveObjects.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public float fieldOfView { get; set; } = 60f;
        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);

        public Ray ScreenPointToRay(Vector3 position)
        {
            Rect pixels = pixelRect;
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float x = ((position.x - pixels.x) / pixels.width * 2f - 1f) * tan * pixels.width / pixels.height;
            float y = ((position.y - pixels.y) / pixels.height * 2f - 1f) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public class Collider : Component { }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            foreach (SphereCollider sphere in Engine.LiveObjects.SelectMany(g => g.GetComponents<SphereCollider>()))
            {
                Vector3 scale = sphere.transform.lossyScale;
                float radius = sphere.radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
                Vector3 offset = ray.origin - sphere.transform.TransformPoint(sphere.center);
                float b = Vector3.Dot(offset, ray.direction);
                float discriminant = b * b - offset.sqrMagnitude + radius * radius;
                if (discriminant < 0f) continue;
                float distance = -b - Mathf.Sqrt(discriminant);
                // A ray starting inside a sphere hits its far side here; Unity reports no hit for
                // a collider containing the origin.
                if (distance < 0f) distance = -b + Mathf.Sqrt(discriminant);
                if (distance < 0f || distance >= hit.distance) continue;
                hit = new RaycastHit { collider = sphere, point = ray.origin + ray.direction * distance, distance = distance };
            }
            return hit.collider != null;
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>The canvas covers the camera's part of the screen with its origin at that part's centre.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Rect area = cam ? cam.pixelRect : new Rect(0f, 0f, Screen.width, Screen.height);
            localPoint = screenPoint - area.center;
            return true;
        }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            Engine.Assets.TryGetValue(path, out Object asset);
            return asset is GameObject prefab && typeof(Component).IsAssignableFrom(typeof(T)) ? prefab.GetComponent<T>() : asset as T;
        }
    }

    public static class Application
    {
        private static string _persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-stand-in");

        public static string persistentDataPath
        {
            get => Directory.CreateDirectory(_persistentDataPath).FullName;
            set => _persistentDataPath = value;
        }

        public static void Quit()
        {
            Engine.Quitting = true;
            Engine.Broadcast("OnApplicationQuit");
        }
    }

    /// <summary>The graphics' stand-in prints the quality level it is set to.</summary>
    public static class QualitySettings
    {
        private static int _level = 2;
        public static int GetQualityLevel() => _level;

        public static void SetQualityLevel(int index)
        {
            _level = index;
            Console.WriteLine($"[quality] {index}");
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine($"[log] {message}");
        public static void LogWarning(object message) => Console.WriteLine($"[warning] {message}");
        public static void LogError(object message) => Console.WriteLine($"[error] {message}");
    }

    /// <summary>
    /// Only six keys exist here, unlike Unity's full KeyCode list, so other key names fail to
    /// parse.
    /// </summary>
    public enum KeyCode { A, D, E, Q, S, W }
    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get; set; } = 96f;
    }

    /// <summary>Plain input state that host/ sets; a mouse press reads as "down" in the next frame only.</summary>
    public static class Input
    {
        public static readonly HashSet<KeyCode> Keys = new HashSet<KeyCode>();
        public static Vector2 mouseDelta { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }
        private static bool _mouse;
        private static int _mouseDownFrame;

        public static void SetMouseButton(bool down)
        {
            if (down && !_mouse) _mouseDownFrame = Time.frameCount + 1;
            _mouse = down;
        }

        public static bool GetKey(KeyCode key) => Keys.Contains(key);
        /// <summary>
        /// Every axis but Mouse X and Mouse Y reads 0 here; Unity's default Horizontal and Vertical
        /// follow keys.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseDelta.x : axisName == "Mouse Y" ? mouseDelta.y : 0f;
        /// <summary>
        /// Only button 0 exists here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && _mouse;
        public static bool GetMouseButtonDown(int button) => GetMouseButton(button) && Time.frameCount == _mouseDownFrame;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.SceneToLoad = sceneName;
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { public int pixelDragThreshold { get; set; } = 10; }
    public class StandaloneInputModule : MonoBehaviour { }
}

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        public int currentVertCount { get; private set; }
        public void AddVert(Vector3 position) => currentVertCount++;
        public void Clear() => currentVertCount = 0;
    }

    public abstract class Graphic : MonoBehaviour
    {
        public Material material { get; set; }
        public virtual void SetMaterialDirty() { }
        public virtual void SetVerticesDirty() { }

        /// <summary>Builds the mesh the canvas would draw and gives its vertex count.</summary>
        public int Rebuild()
        {
            var vertexHelper = new VertexHelper();
            OnPopulateMesh(vertexHelper);
            return vertexHelper.currentVertCount;
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            for (int i = 0; i < 4; i++) vh.AddVert(Vector3.zero);
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Text : Graphic { public string text { get; set; } }
    public class Slider : MonoBehaviour { public float value { get; set; } }
}
