// Stand-in for the Unity engine (UnityEngine.Camera, Animator, Animation, AudioSource, ParticleSystem, Renderer, Collider, BoxCollider, Physics): plain state holders, no rendering, sound or physics.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>An orthographic camera over a Screen.width x Screen.height screen; conversions are plain maths.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public float orthographicSize { get; set; } = 5f;
        /// <summary>
        /// Defaults to orthographic, unlike a new Unity camera, which is perspective; the screen
        /// and world conversions below always use the orthographic maths.
        /// </summary>
        public bool orthographic { get; set; } = true;
        public int cullingMask { get; set; } = -1;
        public float depth { get; set; }

        /// <summary>The first enabled camera on an active object tagged MainCamera, else the first such camera.</summary>
        public static Camera main
        {
            get
            {
                Camera[] cameras = allCameras;
                // With no enabled camera tagged MainCamera, this falls back to the first enabled
                // camera; Unity returns null in that case.
                return cameras.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cameras.FirstOrDefault();
            }
        }

        public static Camera[] allCameras => FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();

        private float UnitsPerPixel => 2f * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float k = UnitsPerPixel;
            Vector3 local = new Vector3((p.x - Screen.width / 2f) * k, (p.y - Screen.height / 2f) * k, p.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            float k = UnitsPerPixel;
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            return new Vector3(local.x / k + Screen.width / 2f, local.y / k + Screen.height / 2f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z));

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }

        public Ray ScreenPointToRay(Vector3 p) => new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), transform.forward);
    }

    public struct AnimatorStateInfo
    {
        /// <summary>Clip length in seconds; there are no clips here, so 0.</summary>
        public float length { get; internal set; }
        public int shortNameHash { get; internal set; }
    }

    /// <summary>Records the state asked for; there are no clips to play.</summary>
    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;
        public string currentState { get; private set; }

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);

        public void Play(string stateName, int layer, float normalizedTime) => currentState = stateName;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { shortNameHash = currentState?.GetHashCode() ?? 0 };
    }

    public class AnimationState
    {
        public AnimationClip clip { get; internal set; }
        public string name => clip?.name;
    }

    /// <summary>Legacy animation; holds no clips here, so Play finds nothing and nothing plays.</summary>
    public class Animation : Behaviour, IEnumerable
    {
        private readonly List<AnimationState> _states = new List<AnimationState>();

        public bool isPlaying => false;

        public bool Play(string animation) => false;

        public void Stop()
        {
        }

        public IEnumerator GetEnumerator() => _states.GetEnumerator();
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = clip != null;

        public void Stop() => isPlaying = false;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
        }
    }

    public class ParticleSystem : Component
    {
        private float _simulationSpeed = 1f;

        public MainModule main => new MainModule(this);

        /// <summary>A view on the system's settings (writes go to the system, as in Unity).</summary>
        public struct MainModule
        {
            private readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public float simulationSpeed
            {
                get => _system._simulationSpeed;
                set => _system._simulationSpeed = value;
            }
        }

        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }
        }
    }

    public class Renderer : Component
    {
        private Material _material;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        /// <summary>This renderer's own material (made on first use).</summary>
        public Material material
        {
            get => _material ?? (_material = new Material(sharedMaterial));
            set => _material = value;
        }

        public Material sharedMaterial { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
    }

    /// <summary>There is no physics scene here: rays hit nothing.</summary>
    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = default;
            return false;
        }
    }
}
