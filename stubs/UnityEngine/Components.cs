// Stand-in for Unity's built-in components and assets (the engine is not available here): renderers, lights,
// cameras, animation, audio and particles keep the state the code sets and reads; an animation moves its object
// along the playing clips' curves and sends their events. Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object { }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class RenderTexture : Texture { }
    public class Mesh : Object { }
    public class AssetBundle : Object
    {
        /// <summary>
        /// Only checks that the file exists and returns an empty bundle named after it, unlike
        /// Unity, which reads the bundle's assets from the file.
        /// </summary>
        public static AssetBundle CreateFromFile(string path)
        {
            if (!System.IO.File.Exists(path)) { Debug.LogError("Couldn't open file " + path); return null; }
            return new AssetBundle { name = System.IO.Path.GetFileName(path) };
        }
        /// <summary>
        /// Ignores its argument and only marks the bundle destroyed, unlike Unity, where true also
        /// unloads every object loaded from the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { destroyed = true; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Shader shader;
        public Texture mainTexture;
        public Material() { colors["_Color"] = Color.white; }
        public Material(Material source) : this()
        {
            name = source.name; shader = source.shader; mainTexture = source.mainTexture;
            foreach (KeyValuePair<string, Color> c in source.colors) colors[c.Key] = c.Value;
            foreach (KeyValuePair<string, float> f in source.floats) floats[f.Key] = f.Value;
        }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
        public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.black; }
        public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
    }

    public class Renderer : Component
    {
        Material[] shared = { new Material() };
        Material[] instanced;
        public bool enabled = true;
        public bool castShadows = true;
        public bool receiveShadows = true;

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set { sharedMaterials = new[] { value }; }
        }
        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set { shared = (Material[])value.Clone(); instanced = null; }
        }
        public Material material
        {
            get { Material[] m = materials; return m.Length > 0 ? m[0] : null; }
            set { materials = new[] { value }; }
        }
        public Material[] materials
        {
            get
            {
                if (instanced == null)
                {
                    if (shared.Length == 0) shared = new[] { new Material() };
                    instanced = Array.ConvertAll(shared, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" });
                    shared = (Material[])instanced.Clone();
                }
                return (Material[])instanced.Clone();
            }
            set { instanced = (Material[])value.Clone(); shared = (Material[])value.Clone(); }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        readonly Dictionary<int, float> weights = new Dictionary<int, float>();
        public void SetBlendShapeWeight(int index, float value) { weights[index] = value; }
        public float GetBlendShapeWeight(int index) { float w; return weights.TryGetValue(index, out w) ? w : 0f; }
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        /// <summary>
        /// Empty in this stub, so the widths are dropped, unlike Unity, which sets the line's start
        /// and end widths.
        /// </summary>
        public void SetWidth(float start, float end) { }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
        public LightType type = LightType.Point;
        public LightShadows shadows;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;
        public bool orthographic;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public RenderTexture targetTexture;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float aspect = (float)Screen.width / Screen.height;
            float halfHeight = orthographic ? orthographicSize : Mathf.Max(local.z, 0.0001f) * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(0.5f + local.x / (2f * halfHeight * aspect), 0.5f + local.y / (2f * halfHeight), local.z);
        }
    }

    public class AudioClip : Object { public float length = 1f; }

    public class AudioSource : Behaviour
    {
        float startedAt = -1f;
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;

        /// <summary>
        /// Counts the clip's length in plain seconds whatever the pitch, unlike Unity, where a
        /// higher pitch plays the clip faster and so ends it sooner.
        /// </summary>
        public bool isPlaying { get { return startedAt >= 0f && clip != null && (loop || Time.time - startedAt < clip.length); } }
        public void Play() { startedAt = Time.time; }
        public void Stop() { startedAt = -1f; }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    public class ParticleSystemRenderer : Renderer { public float lengthScale = 2f; }

    public class ParticleSystem : Component
    {
        bool playing;
        float startedAt;
        public float duration = 5f;
        public bool loop = true;
        public float time
        {
            get { return playing ? (loop ? (Time.time - startedAt) % duration : Mathf.Min(Time.time - startedAt, duration)) : 0f; }
            set { startedAt = Time.time - value; }
        }
        public bool isPlaying { get { return playing && (loop || Time.time - startedAt < duration); } }
        public void Play() { if (!isPlaying) startedAt = Time.time; playing = true; }
        public void Stop() { playing = false; }
        public void Clear() { }
    }

    public class AnimationCurve
    {
        float timeStart, valueStart, timeEnd, valueEnd;
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve { timeStart = timeStart, valueStart = valueStart, timeEnd = timeEnd, valueEnd = valueEnd };
        }
        public float Evaluate(float time) { return Mathf.Lerp(valueStart, valueEnd, (time - timeStart) / (timeEnd - timeStart)); }
    }

    public class AnimationEvent { public string functionName; public float time; }

    public class AnimationClip : Object
    {
        readonly Dictionary<string, AnimationCurve> curves = new Dictionary<string, AnimationCurve>();
        readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public float length = 1f;
        public WrapMode wrapMode;

        // Transform curves ("localPosition.x", "localRotation.w" ...) of the object or of its child at relativePath.
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve)
        {
            // Curves for any type but Transform are dropped here, unlike Unity's legacy clips,
            // which can also animate other components' values.
            if (type != typeof(Transform)) return;
            if (curve == null) curves.Remove(relativePath + "/" + propertyName); else curves[relativePath + "/" + propertyName] = curve;
        }
        public void AddEvent(AnimationEvent evt) { events.Add(evt); }

        // The clip's pose at a time, and its events from the time sampled before.
        internal void Sample(GameObject go, float before, float time)
        {
            foreach (KeyValuePair<string, AnimationCurve> c in curves)
            {
                int slash = c.Key.LastIndexOf('/'), dot = c.Key.LastIndexOf('.');
                Transform t = slash == 0 ? go.transform : go.transform.Find(c.Key.Substring(0, slash));
                System.Reflection.FieldInfo field = typeof(Transform).GetField(c.Key.Substring(slash + 1, dot - slash - 1));
                object value = field.GetValue(t);
                value.GetType().GetField(c.Key.Substring(dot + 1)).SetValue(value, c.Value.Evaluate(time));
                field.SetValue(t, value);
            }
            foreach (AnimationEvent e in events)
                if (e.time > before && e.time <= time) go.SendMessage(e.functionName);
        }
    }

    public class AnimationState
    {
        internal readonly Animation owner;
        internal float startedAt;
        internal bool playing;
        public readonly AnimationClip clip;
        public string name;
        public float speed = 1f;
        public float weight;
        public int layer;
        public bool enabled;
        public WrapMode wrapMode;
        internal float timeAtStart;
        internal float sampled = -1f;

        internal AnimationState(Animation owner, AnimationClip clip, string name)
        {
            this.owner = owner;
            this.clip = clip;
            this.name = name;
            wrapMode = clip.wrapMode;
        }

        public static implicit operator bool(AnimationState state) { return state != null; }
        public float length { get { return clip.length; } }
        public float time
        {
            get { return playing ? timeAtStart + (Time.time - startedAt) * speed : timeAtStart; }
            set { timeAtStart = value; startedAt = Time.time; sampled = -1f; }
        }
        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
        internal bool Running
        {
            get
            {
                if (!playing) return false;
                WrapMode mode = wrapMode == WrapMode.Default ? owner.wrapMode : wrapMode;
                if (mode == WrapMode.Loop || mode == WrapMode.PingPong || mode == WrapMode.ClampForever) return true;
                return speed >= 0f ? time < length : time > 0f;
            }
        }
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly List<AnimationState> states = new List<AnimationState>();
        public AnimationClip clip;
        public WrapMode wrapMode;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s = states.Find(x => x.name == name);
                if (s == null)
                {
                    // A name with no state yet gets one built from the default clip or from
                    // Engine.Clips, unlike Unity, which returns null for a name that was never
                    // added.
                    AddClip(clip != null && clip.name == name ? clip : Engine.Clips(name), name);
                    s = states.Find(x => x.name == name);
                }
                return s;
            }
        }
        public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

        public void AddClip(AnimationClip clip, string newName)
        {
            states.RemoveAll(x => x.name == newName);
            states.Add(new AnimationState(this, clip, newName));
        }
        public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s == null ? null : s.clip; }

        public bool isPlaying { get { return states.Exists(s => s.Running); } }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.Running; }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = this[animation];
            if (s == null) return false;
            foreach (AnimationState other in states)
                if (other != s && (mode == PlayMode.StopAll || other.layer == s.layer)) other.playing = false;
            s.playing = s.enabled = true;
            s.weight = 1f;
            s.time = s.speed < 0f ? s.length : 0f;
            return true;
        }
        public void CrossFade(string animation) { CrossFade(animation, 0.3f, PlayMode.StopSameLayer); }
        public void CrossFade(string animation, float fadeLength) { CrossFade(animation, fadeLength, PlayMode.StopSameLayer); }
        /// <summary>
        /// No blending here: the layer's other states stop at once and fadeLength is ignored,
        /// unlike Unity, which fades their weights over that many seconds.
        /// </summary>
        public void CrossFade(string animation, float fadeLength, PlayMode mode)
        {
            AnimationState s = this[animation];
            if (s == null) return;
            if (s.Running) { foreach (AnimationState other in states) if (other != s && other.layer == s.layer) other.playing = false; return; }
            Play(animation, mode);
        }
        public void Stop() { foreach (AnimationState s in states) { s.playing = false; s.timeAtStart = 0f; } }
        /// <summary>
        /// Empty in this stub, unlike Unity, which applies the current states' pose at once; here
        /// poses change only in Animate.
        /// </summary>
        public void Sample() { }

        // Each frame after Update, as the engine animates: the playing clips at their time, and once more at the end.
        internal void Animate()
        {
            foreach (AnimationState s in states.ToArray())
            {
                float t = s.Running ? s.time : s.length;
                if (!s.playing || t == s.sampled) continue;
                s.clip.Sample(gameObject, s.sampled, t);
                s.sampled = t;
            }
        }
    }
}
