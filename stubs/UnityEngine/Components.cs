// Stand-in for the game engine's (UnityEngine) built-in components: renderers, sprites, camera, 2D colliders and Physics2D, ParticleSystem, Animator, AudioSource. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { public int width { get; set; } = 1; public int height { get; set; } = 1; }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public void SetPixel(int x, int y, Color c) { }
        /// <summary>
        /// Pixels are not stored, so GetPixel always gives Color.clear whatever SetPixel wrote; the
        /// engine returns the pixel that was set.
        /// </summary>
        public Color GetPixel(int x, int y) => Color.clear;
        public void Apply() { }
    }
    /// <summary>A blank sprite: only its size is kept.</summary>
    public class Sprite : Object
    {
        public Rect rect { get; set; } = new Rect(0, 0, 100, 100);
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
        public float pixelsPerUnit { get; set; } = 100;
        public Texture2D texture { get; set; }
        /// <summary>
        /// The pivot is dropped and pixelsPerUnit stays 100, so bounds are always centred on the
        /// origin; the engine uses both.
        /// </summary>
        public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) => new Sprite { rect = r, texture = t };
    }
    /// <summary>
    /// Any name gives a new shader here; the engine's Shader.Find gives null for a name it cannot
    /// find.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) => new Shader { name = name }; }
    public class Material : Object
    {
        public Material() { }
        public Material(Shader s) { shader = s; }
        public Material(Material m) { color = m.color; shader = m.shader; }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        /// <summary>
        /// Only _Color is stored and GetColor returns it for every name; the engine keeps each
        /// colour property apart.
        /// </summary>
        public void SetColor(string n, Color c) { if (n == "_Color") color = c; }
        public Color GetColor(string n) => color;
        public void SetFloat(string n, float v) { }
        public void SetInt(string n, int v) { }
    }
    public class Mesh : Object { }
    public class MeshFilter : Component { public Mesh mesh { get; set; } = new Mesh(); public Mesh sharedMesh { get => mesh; set => mesh = value; } }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        Material mat;
        public Material material { get => mat ??= new Material(); set => mat = value; }
        /// <summary>
        /// material and sharedMaterial are one object here; in the engine, reading material gives
        /// this renderer its own copy.
        /// </summary>
        public Material sharedMaterial { get => material; set => material = value; }
        public Material[] materials { get => new[] { material }; set => mat = value.FirstOrDefault(); }
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.Scale(LocalSize(), transform.lossyScale));
        protected virtual Vector3 LocalSize() => Vector3.one;
    }
    public enum SpriteDrawMode { Simple, Sliced, Tiled }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteDrawMode drawMode { get; set; }
        Vector2? sizeValue;
        public Vector2 size { get => sizeValue ?? (Vector2)(sprite ? sprite.bounds.size : Vector3.one); set => sizeValue = value; }
        protected override Vector3 LocalSize() => size;
    }
    public class MeshRenderer : Renderer { }
    public class LineRenderer : Renderer
    {
        // A new line has two points at the origin, as the engine's does.
        readonly List<Vector3> points = new List<Vector3> { Vector3.zero, Vector3.zero };
        public int positionCount { get => points.Count; set { while (points.Count < value) points.Add(Vector3.zero); if (points.Count > value) points.RemoveRange(value, points.Count - value); } }
        /// <summary>An index past the line's points is reported and ignored, as the engine does.</summary>
        public void SetPosition(int i, Vector3 p)
        {
            if (i < 0 || i >= points.Count) { Debug.LogError("LineRenderer.SetPosition index out of bounds!"); return; }
            points[i] = p;
        }
        public Vector3 GetPosition(int i) => points[i];
        /// <summary>Sets the first points; the count stays as positionCount set it, as in the engine.</summary>
        public void SetPositions(Vector3[] ps) { for (int i = 0; i < ps.Length && i < points.Count; i++) points[i] = ps[i]; }
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float startWidth { get; set; } = 1;
        public float endWidth { get; set; } = 1;
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public bool useWorldSpace { get; set; } = true;
    }
    public class TrailRenderer : Renderer
    {
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float time { get; set; } = 5;
        public bool emitting { get; set; } = true;
        public void Clear() { }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    /// <summary>An orthographic camera: maps screen pixels to world points and back.</summary>
    public class Camera : Behaviour
    {
        static Camera mainCamera;
        public static Camera main
        {
            get
            {
                if (mainCamera && mainCamera.gameObject.activeInHierarchy) return mainCamera;
                mainCamera = Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
                return mainCamera;
            }
        }
        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5;
        public float fieldOfView { get; set; } = 60;
        public float aspect => (float)Screen.width / Screen.height;
        public Color backgroundColor { get; set; } = Color.black;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.SolidColor;
        public int cullingMask { get; set; } = -1;
        public float depth { get; set; }
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000;
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            // The mapping is orthographic even when orthographic is false and ignores the camera's
            // rotation; the engine uses fieldOfView for a perspective camera.
            float unit = 2 * orthographicSize / Screen.height;
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            float unit = 2 * orthographicSize / Screen.height;
            var c = transform.position;
            return new Vector3((w.x - c.x) / unit + Screen.width / 2f, (w.y - c.y) / unit + Screen.height / 2f, w.z - c.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z));
        public Vector3 WorldToViewportPoint(Vector3 w) { var s = WorldToScreenPoint(w); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(p), Vector3.forward);
    }
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
        public Vector3 GetPoint(float d) => origin + direction * d;
    }

    // ---- 2D physics: point and ray queries over the active colliders ----
    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
        protected Vector2 Center => (Vector2)transform.TransformPoint(offset);
        public virtual bool OverlapPoint(Vector2 p) => false;
        /// <summary>A collider scaled to zero on an axis holds no point, as in the engine.</summary>
        protected bool Empty { get { var s = transform.lossyScale; return s.x == 0 || s.y == 0; } }
        public virtual Bounds bounds => new Bounds(Center, Vector3.zero);
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public override bool OverlapPoint(Vector2 p)
        {
            var l = transform.InverseTransformPoint(p);
            return !Empty && Math.Abs(l.x - offset.x) <= size.x / 2 && Math.Abs(l.y - offset.y) <= size.y / 2;
        }
        public override Bounds bounds => new Bounds(Center, Vector3.Scale(size, Abs(transform.lossyScale)));
        internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }
    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        public override bool OverlapPoint(Vector2 p) => !Empty && (p - Center).magnitude <= WorldRadius;
        public override Bounds bounds => new Bounds(Center, new Vector3(2 * WorldRadius, 2 * WorldRadius, 0));
    }
    /// <summary>
    /// This collider keeps the base class's zero-size bounds; the engine's bounds enclose its
    /// points.
    /// </summary>
    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points { get; set; } = Array.Empty<Vector2>();
        public override bool OverlapPoint(Vector2 p)
        {
            var l = (Vector2)transform.InverseTransformPoint(p) - offset; bool inside = false;
            if (Empty) return false;
            for (int i = 0, j = points.Length - 1; i < points.Length; j = i++)
                if ((points[i].y > l.y) != (points[j].y > l.y) && l.x < (points[j].x - points[i].x) * (l.y - points[i].y) / (points[j].y - points[i].y) + points[i].x) inside = !inside;
            return inside;
        }
    }
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1;
        public bool isKinematic { get; set; }
        public RigidbodyType2D bodyType { get; set; }
        public bool simulated { get; set; } = true;
        /// <summary>
        /// The force goes straight into velocity, ignoring mass and time step, unlike the engine.
        /// </summary>
        public void AddForce(Vector2 f) { velocity += f; }
        /// <summary>
        /// The move is made at once; the engine applies it at the next physics step.
        /// </summary>
        public void MovePosition(Vector2 p) { transform.position = new Vector3(p.x, p.y, transform.position.z); }
    }
    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public float distance { get; set; }
        public Transform transform => collider ? collider.transform : null;
        public Rigidbody2D rigidbody => collider ? collider.attachedRigidbody : null;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }
    public static class Physics2D
    {
        static IEnumerable<Collider2D> Active() => Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled);
        public static Collider2D OverlapPoint(Vector2 p) => Active().FirstOrDefault(c => c.OverlapPoint(p));
        public static Collider2D[] OverlapPointAll(Vector2 p) => Active().Where(c => c.OverlapPoint(p)).ToArray();
        /// <summary>
        /// Not a shape test: a collider counts if it holds the centre or its bounds centre lies
        /// within r; the engine tests the circle against each shape.
        /// </summary>
        public static Collider2D OverlapCircle(Vector2 p, float r) => Active().FirstOrDefault(c => c.OverlapPoint(p) || (c.bounds.center - (Vector3)p).magnitude <= r);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, float.PositiveInfinity);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => Raycast(origin, direction, distance, -1);
        /// <summary>Marches along the ray and reports the first collider that holds a point of it.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var dir = direction.normalized;
            var colliders = Active().ToList();
            // The layer mask is ignored, and the ray is cut at 100 units and probed every 0.01
            // units, so a thinner collider can be missed; the engine casts exactly and with no
            // length limit.
            float max = dir == Vector2.zero ? 0 : Math.Min(distance, 100f);
            for (float d = 0; d <= max + 1e-4f; d += 0.01f)
            {
                var p = origin + dir * d;
                var hit = colliders.FirstOrDefault(c => c.OverlapPoint(p));
                if (hit != null) return new RaycastHit2D { collider = hit, point = p, distance = d };
                if (dir == Vector2.zero) break;
            }
            return default;
        }
    }
    public struct LayerMask
    {
        public int value;
        /// <summary>
        /// Every mask is -1 and every layer is 0, whatever the names; the engine looks the names
        /// up.
        /// </summary>
        public static int GetMask(params string[] names) => -1;
        public static int NameToLayer(string name) => 0;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }
    public class Collider : Component { public bool enabled { get; set; } = true; }
    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
    }
    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public float distance { get; set; }
        public Vector3 point { get; set; }
    }
    public static class Physics
    {
        public static bool CapsuleCast(Vector3 p1, Vector3 p2, float radius, Vector3 dir, out RaycastHit hit, float maxDistance) { hit = default; return false; }
        public static bool Raycast(Vector3 origin, Vector3 dir, out RaycastHit hit, float maxDistance) { hit = default; return false; }
    }

    // ---- particles: a system plays for its duration, then stops and sends OnParticleSystemStopped ----
    public enum ParticleSystemStopAction { None, Disable, Destroy, Callback }
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
    public class ParticleSystem : Component
    {
        public struct MinMaxGradient
        {
            public Color color { get; set; }
            public MinMaxGradient(Color c) { color = c; }
            /// <summary>Between two colours: the engine reports the second as its colour.</summary>
            public MinMaxGradient(Color min, Color max) { color = max; }
            public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
        }
        public struct MinMaxCurve
        {
            public float constant { get; set; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            public MinMaxCurve(float c) { constant = constantMin = constantMax = c; }
            public static implicit operator MinMaxCurve(float c) => new MinMaxCurve(c);
        }
        public class MainModule
        {
            internal MainModule() { }
            public float duration { get; set; } = 1;
            public bool loop { get; set; }
            public bool playOnAwake { get; set; } = true;
            public MinMaxGradient startColor { get; set; } = Color.white;
            public MinMaxCurve startLifetime { get; set; } = 1;
            public float startLifetimeMultiplier { get => startLifetime.constant; set => startLifetime = value; }
            public MinMaxCurve startSpeed { get; set; } = 1;
            public MinMaxCurve startSize { get; set; } = 1;
            public float simulationSpeed { get; set; } = 1;
            /// <summary>
            /// Callback is the default here, where the engine's default is None, so stopping sends
            /// OnParticleSystemStopped unless it is changed.
            /// </summary>
            public ParticleSystemStopAction stopAction { get; set; } = ParticleSystemStopAction.Callback;
        }
        public class EmissionModule { public bool enabled { get; set; } = true; }
        MainModule mainModule = new MainModule();
        EmissionModule emissionModule = new EmissionModule();
        public MainModule main => mainModule;
        public EmissionModule emission => emissionModule;
        public float startLifetime { get => main.startLifetime.constant; set => main.startLifetime = value; }
        public Color startColor { get => main.startColor.color; set => main.startColor = value; }
        public float duration => main.duration;
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public bool isStopped => !isPlaying && !isPaused;
        public bool isEmitting => isPlaying;
        public float time { get; set; }
        /// <summary>
        /// One particle is counted while playing; Emit, Clear and Simulate below do nothing, and
        /// time never advances.
        /// </summary>
        public int particleCount => isPlaying ? 1 : 0;
        float endAt;
        int runner;
        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            isPlaying = true; isPaused = false;
            endAt = Time.time + main.duration + main.startLifetime.constant;
            var id = ++runner;
            if (!main.loop) Particles.Watch(this, id);
            if (withChildren) foreach (var c in gameObject.GetComponentsInChildren<ParticleSystem>(true)) if (c != this) c.Play(false);
        }
        public void Pause() { if (isPlaying) { isPaused = true; isPlaying = false; } }
        public void Pause(bool withChildren) => Pause();
        public void Stop() => Stop(true);
        public void Stop(bool withChildren) => Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);
        /// <summary>
        /// Children and the stop behaviour are ignored, and the stop action runs at once; the
        /// engine stops children too and, with StopEmitting, waits for live particles to die.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior behavior)
        {
            bool was = isPlaying || isPaused;
            isPlaying = isPaused = false; runner++;
            if (was) Stopped();
        }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Emit(int count) { }
        public void Simulate(float t) { }
        public bool IsAlive() => isPlaying;
        public bool IsAlive(bool withChildren) => isPlaying;

        internal void Tick(int id)
        {
            if (id != runner || !isPlaying || Time.time + 1e-5f < endAt) return;
            isPlaying = false; runner++;
            Stopped();
        }
        void Stopped()
        {
            switch (main.stopAction)
            {
                case ParticleSystemStopAction.Callback: gameObject.SendMessage("OnParticleSystemStopped", null, SendMessageOptions.DontRequireReceiver); break;
                case ParticleSystemStopAction.Disable: gameObject.SetActive(false); break;
                case ParticleSystemStopAction.Destroy: Object.Destroy(gameObject); break;
            }
        }
        internal void AutoPlay() { if (main.playOnAwake && !isPlaying) Play(false); }
    }
    internal static class Particles
    {
        static readonly List<(ParticleSystem ps, int id)> watched = new List<(ParticleSystem, int)>();
        static Particles()
        {
            Engine.OnFrameUpdate += () =>
            {
                foreach (var w in watched.ToList())
                {
                    if (!w.ps || !w.ps.gameObject.activeInHierarchy) { watched.Remove(w); continue; }
                    w.ps.Tick(w.id);
                    if (!w.ps.isPlaying) watched.Remove(w);
                }
            };
            Engine.OnReset += () => watched.Clear();
        }
        public static void Watch(ParticleSystem ps, int id) => watched.Add((ps, id));
    }
    public class ParticleSystemRenderer : Renderer { }

    // ---- animation: states are remembered, nothing moves ----
    public struct AnimatorStateInfo
    {
        internal string state;
        internal float time;
        public float normalizedTime => time;
        public float length => 1;
        public bool IsName(string name) => state == name;
    }
    public class RuntimeAnimatorController : Object { }
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state = "";
        float playedAt;
        public float speed { get; set; } = 1;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public void Play(string stateName) => Play(stateName, -1, 0);
        public void Play(string stateName, int layer) => Play(stateName, layer, 0);
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; playedAt = Time.time - normalizedTime; }
        /// <summary>
        /// As length is 1, normalizedTime is seconds since Play plus the start value; parameters
        /// never change the state, unlike the engine's controller.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { state = state, time = Time.time - playedAt };
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters.Remove(name);
        public void SetBool(string name, bool v) => parameters[name] = v;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetInteger(string name, int v) => parameters[name] = v;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        public void SetFloat(string name, float v) => parameters[name] = v;
        public void Rebind() { }
    }
    public class Animation : Behaviour
    {
        public bool Play() => true;
        public bool Play(string name) => true;
        public void Stop() { }
        public bool isPlaying => false;
    }

    // ---- sound: silent ----
    public class AudioClip : Object { public float length { get; set; } = 1; }
    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop or Pause, even for a clip that does not loop; the engine
        /// clears it when the clip ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volume) { }
    }
    public class AudioListener : Behaviour { public static float volume { get; set; } = 1; public static bool pause { get; set; } }
    public class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float scaleFactor { get; set; } = 1;
        public static void ForceUpdateCanvases() { }
    }
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }
    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
    }
}
