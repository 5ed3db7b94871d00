// Stand-in for the Unity engine (UnityEngine), written for this project: physics as far as the
// console's touches need it, renderers, audio, and blank assets (textures, materials, meshes, clips).

namespace UnityEngine {
    /// <summary>Layer bit mask. Layers by name: Default 0, TransparentFX 1, Ignore Raycast 2,
    /// Water 4, UI 5, Cards 8.</summary>
    public struct LayerMask {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Cards" };
        int mask;
        public static implicit operator int(LayerMask m) { return m.mask; }
        public static implicit operator LayerMask(int bits) { return new LayerMask { mask = bits }; }
        public static int NameToLayer(string layerName) { return string.IsNullOrEmpty(layerName) ? -1 : System.Array.IndexOf(names, layerName); }
        public static int GetMask(params string[] layerNames) {
            int bits = 0;
            foreach (string n in layerNames) if (NameToLayer(n) >= 0) bits |= 1 << NameToLayer(n);
            return bits;
        }
    }

    /// <summary>A ray from a touch; it carries the object under the finger.</summary>
    public struct Ray {
        internal GameObject target;
    }

    public struct RaycastHit {
        public Collider collider { get; internal set; }
    }

    public static class Physics {
        /// <summary>Hits the ray's object when it is active, has an enabled collider and its layer
        /// is in the mask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
            hitInfo = new RaycastHit();
            GameObject go = ray.target;
            if (go == null || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) return false;
            foreach (Component c in go.components) {
                if (c is Collider col && !c.destroyed && col.enabled) {
                    hitInfo.collider = col;
                    return true;
                }
            }
            return false;
        }
    }

    public class Collider : Component {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider { }

    /// <summary>Moves its object by velocity each frame (no drag, no gravity, no collisions).</summary>
    public class Rigidbody : Component {
        public Vector3 velocity { get; set; }
        internal void Step(float dt) {
            if (dead || !gameObject.activeInHierarchy || velocity == Vector3.zero) return;
            transform.position += velocity * dt;
        }
    }

    public class Camera : Behaviour { }

    public class Texture : Object { }

    public class Texture2D : Texture {
        public Texture2D(int width, int height) { }
    }

    public class Mesh : Object { }

    /// <summary>Keeps its colour and texture; float properties are not kept (nothing reads them).</summary>
    public class Material : Object {
        public Color color = Color.white;
        public Texture mainTexture;
        public Material() { }
        public Material(Material source) {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
        }
        public void SetFloat(string name, float value) { }
    }

    /// <summary>`material` is this renderer's own copy of sharedMaterial, made on first use.</summary>
    public class Renderer : Component {
        Material shared, own;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get { return own ?? shared; } set { shared = value; own = null; } }
        public Material material {
            get { return own ?? (own = shared == null ? new Material() : new Material(shared)); }
            set { own = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class CanvasGroup : Behaviour {
        public float alpha = 1f;
    }

    public class TextMesh : Component {
        public string text = "";
    }

    /// <summary>A blank clip; only its length (seconds, settable) matters.</summary>
    public class AudioClip : Object {
        public float length { get; set; } = 1f;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
            return new AudioClip { name = name, length = frequency > 0 ? lengthSamples / (float)frequency : 0f };
        }
    }

    /// <summary>Plays nothing, but isPlaying follows the clip's length on virtual time.</summary>
    public class AudioSource : Behaviour {
        double end;
        bool on;
        public AudioClip clip;
        public float volume = 1f;
        public bool isPlaying { get { return on && Engine.time < end; } }
        public void Play() { PlayDelayed(0f); }
        public void PlayDelayed(float delay) {
            on = clip != null;
            end = Engine.time + delay + (clip == null ? 0f : clip.length);
        }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) {
            if (clip == null) return;
            end = System.Math.Max(isPlaying ? end : 0, Engine.time + clip.length);
            on = true;
        }
        public void Stop() { on = false; }
    }
}
