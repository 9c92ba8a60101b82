// Stand-in for the Unity engine's built-in components and assets. Rendering, audio and animation are
// recorded state (AudioSource prints what it plays); physics is data only: contacts and positions come
// from the host, which plays the engine's part.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Texture : Object { public int width = 64, height = 64; }
    public class Texture2D : Texture { public Texture2D() { } public Texture2D(int w, int h) { width = w; height = h; } }
    public class Shader : Object { public static Shader Find(string n) => new Shader { name = n }; }
    public class Sprite : Object
    {
        public Texture2D texture = new Texture2D();
        public Rect rect => new Rect(0, 0, texture.width, texture.height);
        /// <summary>
        /// Keeps only the texture: the rect and pivot arguments are ignored, so rect always spans
        /// the whole texture, while Unity keeps the rect it was given.
        /// </summary>
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) => new Sprite { texture = t, name = t?.name };
    }
    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material() { }
        public Material(Material m) { name = m.name; foreach (var p in m.props) props[p.Key] = p.Value; }
        public Material(Shader s) { name = s?.name; }
        public Shader shader { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public void SetColor(string n, Color c) => props[n] = c;
        public Color GetColor(string n) => props.TryGetValue(n, out var v) ? (Color)v : Color.white;
        public void SetTexture(string n, Texture t) => props[n] = t;
        public Texture GetTexture(string n) => props.TryGetValue(n, out var v) ? (Texture)v : null;
        public void SetFloat(string n, float f) => props[n] = f;
        public float GetFloat(string n) => props.TryGetValue(n, out var v) ? (float)v : 0;
        /// <summary>
        /// Always true here, while in Unity the answer depends on the material's shader.
        /// </summary>
        public bool HasProperty(string n) => true;
    }
    public class AudioClip : Object { public float length = 1; }
    public class RuntimeAnimatorController : Object { }
    public class Mesh : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material mat;
        /// <summary>
        /// Unity's material getter hands back a per-renderer copy. Here material and sharedMaterial
        /// are one field, so changing one changes the other.
        /// </summary>
        public Material material { get { return mat; } set { mat = value; } }
        public Material sharedMaterial { get { return mat; } set { mat = value; } }
        public Material[] materials { get { return mat == null ? new Material[0] : new[] { mat }; } set { mat = value.FirstOrDefault(); } }
        public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class MeshFilter : Component { public Mesh mesh, sharedMesh; }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX, flipY;
    }
    public class LineRenderer : Renderer
    {
        Vector3[] points = new Vector3[2];
        public int positionCount { get { return points.Length; } set { Array.Resize(ref points, value); } }
        public int numPositions { get { return positionCount; } set { positionCount = value; } }
        public void SetVertexCount(int n) => positionCount = n;
        public void SetPosition(int i, Vector3 p) => points[i] = p;
        public Vector3 GetPosition(int i) => points[i];
        public float startWidth, endWidth;
        public Color startColor = Color.white, endColor = Color.white;
        public bool useWorldSpace = true;
    }
    public class TrailRenderer : Renderer { public float time; public void Clear() { } }
    public class ParticleSystemRenderer : Renderer { }

    public class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
        public int fontSize;
        public float characterSize = 1;
    }

    public enum LightType { Spot = 0, Directional = 1, Point = 2 }
    public class Light : Behaviour
    {
        public float intensity = 1, range = 10, spotAngle = 30;
        public Color color = Color.white;
        public LightType type = LightType.Point;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        public bool loop, mute, playOnAwake = true;
        bool playing; float startedAt;
        public bool isPlaying => playing && (loop || clip == null || Time.unscaledTime - startedAt < clip.length);
        public float time { get { return isPlaying ? Time.unscaledTime - startedAt : 0; } set { } }
        public void Play()
        {
            playing = true; startedAt = Time.unscaledTime;
            Engine.Print("[sound] " + gameObject.name + " plays " + (clip ? clip.name : "nothing") + (loop ? " (loop)" : ""));
        }
        /// <summary>
        /// Plays at once, where Unity first waits the given number of samples.
        /// </summary>
        public void Play(ulong delay) => Play();
        public void PlayOneShot(AudioClip c) => Engine.Print("[sound] " + gameObject.name + " plays " + (c ? c.name : "nothing"));
        public void PlayOneShot(AudioClip c, float volumeScale) => PlayOneShot(c);
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        public void UnPause() { playing = true; }
        public static void PlayClipAtPoint(AudioClip c, Vector3 p) => Engine.Print("[sound] plays " + (c ? c.name : "nothing"));
    }
    public class AudioListenerComponent : Behaviour { }

    public enum AnimatorCullingMode { AlwaysAnimate = 0 }
    /// <summary>Recorded animator state: parameters, triggers and the states played.</summary>
    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1;
        public bool applyRootMotion;
        public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public readonly List<string> triggers = new List<string>();
        public string lastState;
        public void SetTrigger(string n) { triggers.Add(n); parameters[n] = true; }
        public void ResetTrigger(string n) { parameters.Remove(n); }
        public void SetBool(string n, bool v) => parameters[n] = v;
        public void SetInteger(string n, int v) => parameters[n] = v;
        public void SetFloat(string n, float v) => parameters[n] = v;
        public bool GetBool(string n) => parameters.TryGetValue(n, out var v) && v is bool b && b;
        public int GetInteger(string n) => parameters.TryGetValue(n, out var v) && v is int i ? i : 0;
        public float GetFloat(string n) => parameters.TryGetValue(n, out var v) && v is float f ? f : 0;
        public void Play(string state) { lastState = state; }
        public void Play(string state, int layer) { lastState = state; }
        public void Play(string state, int layer, float t) { lastState = state; }
        public void CrossFade(string state, float t) { lastState = state; }
        public void Rebind() { }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public class AnimationClip : Object { public float length = 1; }
    public class AnimationState { public float speed = 1, time, length = 1; public string name; public WrapMode wrapMode; }
    /// <summary>The legacy Animation component: what was played and queued, in order.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public WrapMode wrapMode;
        public readonly List<string> played = new List<string>();
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public bool Play() { played.Add(clip ? clip.name : ""); return true; }
        public bool Play(string n) { played.Add(n); return true; }
        public AnimationState PlayQueued(string n) { played.Add(n); return this[n]; }
        public AnimationState PlayQueued(string n, QueueMode m) => PlayQueued(n);
        public void CrossFade(string n) => played.Add(n);
        public void CrossFade(string n, float t) => played.Add(n);
        public void Stop() { }
        /// <summary>
        /// Always false here, even right after Play, while Unity reports true as long as a clip
        /// plays.
        /// </summary>
        public bool isPlaying => false;
        public bool IsPlaying(string n) => false;
        public AnimationState this[string n] { get { if (!states.TryGetValue(n, out var s)) states[n] = s = new AnimationState { name = n }; return s; } }
    }

    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
    /// <summary>Play state and the legacy properties; a system counts as alive for its duration after Play.</summary>
    public class ParticleSystem : Component
    {
        public int maxParticles = 30;
        public float duration = 1, startLifetime = 1, startSpeed = 1, startSize = 1, emissionRate = 10, playbackSpeed = 1, startDelay;
        public Color startColor = Color.white;
        public bool loop, playOnAwake = true, enableEmission = true;
        bool playing; float startedAt;
        public bool isPlaying => playing && (loop || Time.time - startedAt < duration);
        public bool isStopped => !isPlaying;
        public bool IsAlive() => isPlaying;
        public bool IsAlive(bool withChildren) => isPlaying;
        public void Play() { playing = true; startedAt = Time.time; }
        public void Play(bool withChildren) => Play();
        void OnEnable() { if (playOnAwake) Play(); }
        public void Stop() { playing = false; }
        public void Stop(bool withChildren) { playing = false; }
        public void Stop(bool withChildren, ParticleSystemStopBehavior b) { playing = false; }
        public void Pause() { playing = false; }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Simulate(float t) { }
        public void Emit(int n) { }
        /// <summary>
        /// One while playing, else zero, and Emit adds nothing. Unity counts the live particles.
        /// </summary>
        public int particleCount => isPlaying ? 1 : 0;
        public MainModule main => new MainModule(this);
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem p) { ps = p; }
            public float duration { get { return ps.duration; } set { ps.duration = value; } }
            public bool loop { get { return ps.loop; } set { ps.loop = value; } }
            public float simulationSpeed { get { return ps.playbackSpeed; } set { ps.playbackSpeed = value; } }
        }
    }

    // ---- physics as data ----------------------------------------------------------------
    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezePosition = 14, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezeRotation = 112, FreezeAll = 126 }
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum CollisionDetectionMode2D { Discrete = 0, Continuous = 1 }
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true, freezeRotation, detectCollisions = true;
        public float mass = 1, drag, angularDrag = 0.05f;
        public RigidbodyConstraints constraints;
        public bool sleeping;
        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public void Sleep() { sleeping = true; }
        public void WakeUp() { sleeping = false; }
        public bool IsSleeping() => sleeping;
        public void AddForce(Vector3 f) => AddForce(f, ForceMode.Force);
        /// <summary>
        /// Force scales by fixedDeltaTime over mass, so f = (10,0,0) with mass 2 and a 0.02 step
        /// adds 0.1 on x. Impulse divides by mass, and every other mode adds f as it is. Unity's
        /// Acceleration mode adds f × fixedDeltaTime regardless of mass, but here it acts like
        /// VelocityChange.
        /// </summary>
        public void AddForce(Vector3 f, ForceMode m) { velocity += m == ForceMode.Force ? f * Time.fixedDeltaTime / mass : m == ForceMode.Impulse ? f / mass : f; }
        public void MovePosition(Vector3 p) => transform.position = p;
        public void MoveRotation(Quaternion r) => transform.rotation = r;
    }
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity, mass = 1, gravityScale = 1, drag, angularDrag, inertia;
        public bool isKinematic, freezeRotation, simulated = true;
        public RigidbodyType2D bodyType;
        public CollisionDetectionMode2D collisionDetectionMode;
        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
        public float rotation { get { return transform.eulerAngles.z; } set { transform.eulerAngles = new Vector3(0, 0, value); } }
        public void AddForce(Vector2 f) => AddForce(f, ForceMode2D.Force);
        public void AddForce(Vector2 f, ForceMode2D m) { velocity += m == ForceMode2D.Force ? f * Time.fixedDeltaTime / mass : f / mass; }
        public void AddTorque(float t) { angularVelocity += t / mass; }
        public void MovePosition(Vector2 p) => position = p;
        public void MoveRotation(float a) => rotation = a;
        public void Sleep() { }
        public void WakeUp() { }
        public bool IsSleeping() => velocity.sqrMagnitude == 0;
    }
    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 c, Vector3 s) { center = c; size = s; }
        public Vector3 extents => size / 2;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
        public bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;
    }
    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }
    public class BoxCollider : Collider { public Vector3 center, size = Vector3.one; }
    public class SphereCollider : Collider { public Vector3 center; public float radius = 0.5f; }
    public class CapsuleCollider : Collider { public float radius = 0.5f, height = 2; }
    public class MeshCollider : Collider { }
    public class Collider2D : Component
    {
        public bool enabled = true, isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
        /// <summary>
        /// Tests a box built from the transform's position and lossy scale, ignoring offset, size,
        /// radius and shape, all of which Unity's colliders use.
        /// </summary>
        public bool OverlapPoint(Vector2 p) => bounds.Contains(new Vector3(p.x, p.y, transform.position.z));
    }
    public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
    public class PolygonCollider2D : Collider2D { }
    public class EdgeCollider2D : Collider2D { }

    public struct ContactPoint { public Vector3 point, normal; }
    public struct ContactPoint2D { public Vector2 point, normal; }
    /// <summary>A contact the host reports, as the engine would.</summary>
    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody rigidbody => collider.attachedRigidbody;
        public Vector3 relativeVelocity;
        public ContactPoint[] contacts = new ContactPoint[1];
    }
    public class Collision2D
    {
        public Collider2D collider, otherCollider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Rigidbody2D rigidbody => collider.attachedRigidbody;
        public Vector2 relativeVelocity;
        public ContactPoint2D[] contacts = new ContactPoint2D[1];
    }
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 o, Vector3 d) { origin = o; direction = d.normalized; }
        public Vector3 GetPoint(float d) => origin + direction * d;
    }
    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider?.transform;
    }
    public struct RaycastHit2D
    {
        public Vector2 point, normal;
        public float distance;
        public Collider2D collider;
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }
    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        /// <summary>The hit point the host reports for any ray (the engine's part); null: rays miss.</summary>
        public static Vector3? HostHit;
        /// <summary>
        /// Any ray reaches HostHit whatever its direction, hit.collider stays null and no layer
        /// mask applies. Unity tests the ray against the scene's colliders.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default(RaycastHit);
            if (HostHit == null) return false;
            hit.point = HostHit.Value; hit.distance = Vector3.Distance(ray.origin, hit.point);
            return hit.distance <= maxDistance;
        }
        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray, out hit, float.PositiveInfinity);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int mask) => Raycast(ray, out hit, maxDistance);
        public static bool Raycast(Vector3 origin, Vector3 dir, out RaycastHit hit, float maxDistance) => Raycast(new Ray(origin, dir), out hit, maxDistance);
        public static bool Raycast(Vector3 origin, Vector3 dir, out RaycastHit hit, float maxDistance, int mask) => Raycast(new Ray(origin, dir), out hit, maxDistance);
        public static bool Raycast(Vector3 origin, Vector3 dir, float maxDistance) => Raycast(new Ray(origin, dir), out _, maxDistance);
        public static void IgnoreLayerCollision(int a, int b, bool ignore = true) { }
    }
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        public static void IgnoreLayerCollision(int a, int b, bool ignore = true) { }
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
    /// <summary>A camera with a simple screen/world mapping: the screen centre looks at the camera's x/y; orthographicSize is half the height in world units.</summary>
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5, fieldOfView = 60, depth, nearClipPlane = 0.3f, farClipPlane = 1000;
        public Color backgroundColor = Color.black;
        public CameraClearFlags clearFlags;
        public int cullingMask = -1;
        public Rect rect = new Rect(0, 0, 1, 1);
        /// <summary>
        /// Falls back to any camera when none is tagged MainCamera, where Unity returns null.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera") ?? Object.FindObjectOfType<Camera>();
        float UnitsPerPixel => orthographicSize * 2 / Screen.height;
        /// <summary>
        /// Uses the orthographic mapping even when orthographic is false, and adds p.z to the
        /// camera's z, where Unity treats p.z as the distance in front of the camera. With a
        /// 600-pixel-high screen and size 5, one pixel is 10/600 world units, and the screen centre
        /// maps to the camera's position.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3((p.x - Screen.width / 2f) * UnitsPerPixel, (p.y - Screen.height / 2f) * UnitsPerPixel, p.z);
        public Vector3 WorldToScreenPoint(Vector3 w) { var d = w - transform.position; return new Vector3(d.x / UnitsPerPixel + Screen.width / 2f, d.y / UnitsPerPixel + Screen.height / 2f, d.z); }
        public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z));
        public Vector3 WorldToViewportPoint(Vector3 w) { var s = WorldToScreenPoint(w); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        /// <summary>
        /// The ray starts at the mapped point and runs along the camera's forward, so it never
        /// spreads out from the camera as a perspective ray in Unity does.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(p), transform.forward);
    }
}
