// Stand-in for the engine's (Unity's) art, audio, animation and camera components. Art and sound
// are blank named placeholders: nothing is drawn or heard. The Animator keeps its state,
// parameters and speed; the host may give it timed transitions, as an animation controller would.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Materials, renderers and cameras keep only the fields that these methods read. The Animator
    /// changes state only through Play, CrossFade or a transition that the host adds, and Advance
    /// steps it each frame, so no clip ends a state on its own as it would in Unity.
    /// </summary>
    public class Texture : Object
    {
        public Texture(string name) { this.name = name; }
    }
    public class Texture2D : Texture { public Texture2D(string name) : base(name) { } }
    public class Sprite : Object { public Sprite(string name) { this.name = name; } }
    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }

    public class Material : Object
    {
        public Texture mainTexture;
        public Color color = Color.white;
        public Vector2 mainTextureOffset;
        public Material(string name) { this.name = name; }
        /// <summary>
        /// Gives true for these two names whatever the material's shader, while Unity asks the
        /// shader whether it has the property.
        /// </summary>
        public bool HasProperty(string propertyName) { return propertyName == "_Color" || propertyName == "_MainTex"; }
        /// <summary>
        /// The property name is ignored and the offset always goes to mainTextureOffset, whereas
        /// Unity sets the named texture's offset.
        /// </summary>
        public void SetTextureOffset(string propertyName, Vector2 offset) { mainTextureOffset = offset; }
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[0];
        [NonSerialized] Material[] instances;
        public Material[] materials
        {
            get
            {
                if (instances == null)
                {
                    // Instances are made once and copy only the name, texture and colour, so the
                    // texture offset is lost, while Unity's instance keeps every property.
                    instances = new Material[sharedMaterials.Length];
                    for (int i = 0; i < instances.Length; i++)
                        instances[i] = new Material(sharedMaterials[i].name + " (Instance)") { mainTexture = sharedMaterials[i].mainTexture, color = sharedMaterials[i].color };
                }
                return instances;
            }
        }
    }
    public class SkinnedMeshRenderer : Renderer { }

    public class ParticleSystem : Component { public float playbackSpeed = 1f; }

    public class CanvasGroup : Component
    {
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public void Play() { }
        public void Stop() { }
        public void Pause() { }
        public void PlayOneShot(AudioClip oneShot) { }
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) { return state == name; }
    }

    public class Animator : Behaviour
    {
        public string state = "";
        public float speed = 1f;
        [NonSerialized] float stateTime;
        [NonSerialized] bool stopped;
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        Dictionary<string, (string next, float seconds)> transitions = new Dictionary<string, (string, float)>();

        /// <summary>A controller's timed transition: state becomes next after the given seconds.</summary>
        public void AddTransition(string from, string next, float seconds) { transitions[from] = (next, seconds); }

        /// <summary>
        /// The state changes at once and transitionDuration is ignored, whereas Unity blends
        /// between the states over that time.
        /// </summary>
        public void CrossFade(string stateName, float transitionDuration) { Play(stateName); }
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { state = stateName; stateTime = 0; stopped = false; }
        public void Stop() { stopped = true; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && (bool)v; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) ? (float)v : 0f; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public IEnumerable<KeyValuePair<string, object>> Parameters { get { return parameters; } }

        internal void Advance(float dt)
        {
            (string next, float seconds) t;
            if (stopped || !transitions.TryGetValue(state, out t)) return;
            stateTime += dt * speed;
            if (stateTime >= t.seconds) { state = t.next; stateTime = 0; }
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tanV = (float)Math.Tan(fieldOfView * Math.PI / 360.0), tanH = tanV * aspect;
            float z = local.z == 0 ? 1e-6f : local.z;
            return new Vector3(local.x / (z * tanH) * 0.5f + 0.5f, local.y / (z * tanV) * 0.5f + 0.5f, local.z);
        }
    }

    public static class GeometryUtility
    {
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            Transform t = camera.transform;
            Quaternion q = t.rotation;
            Vector3 p = t.position, f = t.forward;
            float tanV = (float)Math.Tan(camera.fieldOfView * Math.PI / 360.0), tanH = tanV * camera.aspect;
            return new[] {
                new Plane(q * new Vector3(1, 0, tanH), p),
                new Plane(q * new Vector3(-1, 0, tanH), p),
                new Plane(q * new Vector3(0, 1, tanV), p),
                new Plane(q * new Vector3(0, -1, tanV), p),
                new Plane(f, p + f * camera.nearClipPlane),
                new Plane(-f, p + f * camera.farClipPlane) };
        }

        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (Plane plane in planes)
            {
                Vector3 n = plane.normal, min = bounds.min, max = bounds.max;
                Vector3 far = new Vector3(n.x >= 0 ? max.x : min.x, n.y >= 0 ? max.y : min.y, n.z >= 0 ? max.z : min.z);
                if (plane.GetDistanceToPoint(far) < 0) return false;
            }
            return true;
        }
    }
}
