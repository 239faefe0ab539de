// Stand-in for UnityEngine's rendering, audio and animation components: they hold state and advance time, nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine.Rendering {

    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
}

namespace UnityEngine {

    // ---- Rendering ----

    public class Texture : Object {
        protected int m_Width;
        protected int m_Height;

        protected Texture() {
        }

        public virtual int width { get { return m_Width; } }
        public virtual int height { get { return m_Height; } }
    }

    public class Texture2D : Texture {
        // For a texture Resources.Load reads from a file.
        internal Texture2D() {
        }

        /// <summary>
        /// Only the width and height are kept; Unity's constructor also allocates pixel storage for
        /// the new texture.
        /// </summary>
        public Texture2D(int width, int height) {
            m_Width = width;
            m_Height = height;
        }
    }

    public sealed class Sprite : Object {
        private Sprite() {
        }

        /// <summary>
        /// The texture, rect and pivot are ignored, so the returned sprite holds none of them,
        /// whereas a Unity sprite keeps and exposes its texture, rect and pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) {
            return new Sprite();
        }
    }

    public class Material : Object {
        public Texture mainTexture;
        public Vector2 mainTextureScale = Vector2.one;
        public Color color = Color.white;

        // Host side: Unity builds materials from a Shader, which is not modelled here.
        public Material() {
        }

        /// <summary>
        /// Copies only these four fields; Unity's copy constructor also takes the source's shader
        /// and every other shader property it has set.
        /// </summary>
        public Material(Material source) {
            name = source.name;
            mainTexture = source.mainTexture;
            mainTextureScale = source.mainTextureScale;
            color = source.color;
        }
    }

    public class Renderer : Component {
        public bool receiveShadows = true;
        public Rendering.ShadowCastingMode shadowCastingMode = Rendering.ShadowCastingMode.On;

        private Material m_SharedMaterial;
        private bool m_OwnsMaterial;

        public Material sharedMaterial {
            get { return m_SharedMaterial; }
            set { m_SharedMaterial = value; m_OwnsMaterial = false; }
        }

        // As in Unity, reading material first gives this renderer its own copy of the shared one.
        public Material material {
            get {
                if (!m_OwnsMaterial && m_SharedMaterial != null) {
                    Material copy = new Material(m_SharedMaterial);
                    copy.name = m_SharedMaterial.name + " (Instance)";
                    m_SharedMaterial = copy;
                    m_OwnsMaterial = true;
                }
                return m_SharedMaterial;
            }
            set { m_SharedMaterial = value; m_OwnsMaterial = true; }
        }
    }

    public sealed class LineRenderer : Renderer {
        private List<Vector3> m_Positions = new List<Vector3>();

        public bool useWorldSpace = true;
        public float widthMultiplier = 1f;
        public int numCapVertices;

        public int positionCount {
            get { return m_Positions.Count; }
            set {
                int n = Mathf.Max(0, value);
                while (m_Positions.Count > n) {
                    m_Positions.RemoveAt(m_Positions.Count - 1);
                }
                while (m_Positions.Count < n) {
                    m_Positions.Add(Vector3.zero);
                }
            }
        }

        [System.Obsolete("Use positionCount instead.")]
        public int numPositions {
            get { return positionCount; }
            set { positionCount = value; }
        }

        public void SetPosition(int index, Vector3 position) {
            if (index < 0 || index >= m_Positions.Count) {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            m_Positions[index] = position;
        }

        public Vector3 GetPosition(int index) {
            if (index < 0 || index >= m_Positions.Count) {
                Debug.LogError("LineRenderer.GetPosition index out of bounds!");
                return Vector3.zero;
            }
            return m_Positions[index];
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour {
    }

    // No particles are emitted.
    public sealed class ParticleSystem : Component {
    }

    // ---- Animation ----

    public enum WrapMode { Once = 1, Default = 0 }

    public sealed class AnimationClip : Object {
        public float length { get; private set; }

        // Host side: Unity computes a clip's length from its curves, which are not modelled here.
        public static AnimationClip create(string name, float length) {
            AnimationClip c = new AnimationClip();
            c.name = name;
            c.length = length;
            return c;
        }
    }

    public struct AnimatorStateInfo {
        private string stateName;

        internal AnimatorStateInfo(string name) {
            stateName = name;
        }

        public bool IsName(string name) {
            return stateName != null && (name == stateName || name == "Base Layer." + stateName);
        }
    }

    // One layer of named states; the first state added is the default state. Transitions are not
    // modelled: parameters are only stored.
    public class Animator : Behaviour {
        private Dictionary<string, AnimationClip> states = new Dictionary<string, AnimationClip>();
        private string defaultState;
        private string currentState;
        private float currentTime;
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public float speed = 1f;

        // Host side: adds a state (clip may be null for a state without motion).
        public void addState(string name, AnimationClip clip) {
            states[name] = clip;
            if (defaultState == null) {
                defaultState = currentState = name;
                currentTime = 0f;
            }
        }

        public void SetBool(string name, bool value) {
            bools[name] = value;
        }

        public bool GetBool(string name) {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) {
            if (stateName != null && stateName.StartsWith("Base Layer.")) {
                stateName = stateName.Substring("Base Layer.".Length);
            }
            if (stateName == null || !states.ContainsKey(stateName)) {
                Debug.LogWarning("Animator.Play: State could not be found");
                return;
            }
            if (float.IsNegativeInfinity(normalizedTime)) {
                if (stateName != currentState) {
                    currentTime = 0f;
                }
            } else {
                currentTime = normalizedTime;
            }
            currentState = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
            return new AnimatorStateInfo(currentState);
        }

        private float currentClipLength() {
            AnimationClip clip;
            return currentState != null && states.TryGetValue(currentState, out clip) && clip != null ? clip.length : 0f;
        }

        void Update() {
            float length = currentClipLength();
            if (length > 0f) {
                currentTime += Time.deltaTime * speed / length;
            }
        }

        // Unity rebuilds the Animator when it is disabled: back to the default state with default parameters.
        void OnDisable() {
            currentState = defaultState;
            currentTime = 0f;
            bools.Clear();
        }
    }

    public sealed class AnimationState {
        public bool enabled;
        public WrapMode wrapMode = WrapMode.Default;
        public int layer;
        public float speed = 1f;
        public float time;

        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }

        public float length { get { return clip != null ? clip.length : 0f; } }

        public float normalizedTime {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
    }

    // Legacy Animation. Once/Default states stop and rewind at their end.
    public sealed class Animation : Behaviour {
        private List<AnimationState> states = new List<AnimationState>();

        public AnimationState this[string name] {
            get { return states.Find(s => s.name == name); }
        }

        public void AddClip(AnimationClip clip, string newName) {
            AnimationState state = this[newName];
            if (state == null) {
                state = new AnimationState();
                state.name = newName;
                states.Add(state);
            }
            state.clip = clip;
        }

        // PlayMode.StopSameLayer: other states on the same layer are stopped.
        public bool Play(string animation) {
            AnimationState state = this[animation];
            if (state == null) {
                return false;
            }
            foreach (AnimationState s in states) {
                if (s != state && s.layer == state.layer && s.enabled) {
                    s.enabled = false;
                    s.time = 0f;
                }
            }
            state.enabled = true;
            return true;
        }

        public bool IsPlaying(string name) {
            AnimationState state = this[name];
            return state != null && state.enabled;
        }

        void Update() {
            foreach (AnimationState s in states) {
                if (!s.enabled) {
                    continue;
                }
                s.time += Time.deltaTime * s.speed;
                bool once = s.wrapMode == WrapMode.Once || s.wrapMode == WrapMode.Default;
                if (once && s.time >= s.length) {
                    s.enabled = false;
                    s.time = 0f;
                }
            }
        }
    }

    // ---- Audio ----

    public sealed class AudioClip : Object {
        public float length { get; private set; }

        private AudioClip() {
        }

        // Host side: Unity's AudioClip.Create takes sample data, which is not modelled here.
        public static AudioClip create(string name, float length) {
            AudioClip c = new AudioClip();
            c.name = name;
            c.length = length;
            return c;
        }
    }

    public sealed class AudioListener : Behaviour {
        public static float volume = 1f;
    }

    // Playback time advances with unscaled time, as audio ignores Time.timeScale.
    public sealed class AudioSource : Behaviour {
        private float m_Time;
        private bool paused;

        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        // Host side: the last clip given to PlayOneShot.
        public AudioClip lastOneShot;

        public float time {
            get { return m_Time; }
            set { m_Time = clip != null ? Mathf.Clamp(value, 0f, clip.length) : 0f; }
        }

        public void Play() {
            if (clip == null) {
                return;
            }
            m_Time = 0f;
            paused = false;
            isPlaying = true;
        }

        public void Stop() {
            m_Time = 0f;
            paused = false;
            isPlaying = false;
        }

        public void Pause() {
            if (isPlaying) {
                paused = true;
                isPlaying = false;
            }
        }

        public void UnPause() {
            if (paused) {
                paused = false;
                isPlaying = true;
            }
        }

        /// <summary>
        /// Only the clip is recorded: volumeScale is ignored, no playback time advances and
        /// isPlaying stays as it was, unlike Unity, where the one-shot counts as playing until it
        /// finishes.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) {
            lastOneShot = clip;
        }

        void Update() {
            if (!isPlaying || clip == null) {
                return;
            }
            m_Time += Time.unscaledDeltaTime;
            if (m_Time >= clip.length) {
                if (loop && clip.length > 0f) {
                    m_Time %= clip.length;
                } else {
                    Stop();
                }
            }
        }
    }
}
