// Stand-in for UnityEngine's built-in components the scripts touch: Animator (state and a
// normalizedTime that grows by 1 a second), AudioSource/AudioListener (silent), Camera,
// SpriteRenderer, Canvas and BoxCollider. Nothing is drawn or heard.
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string state;
        public float normalizedTime { get; internal set; }
    }

    /// <summary>Play(state) records the state; its normalizedTime counts seconds of virtual time since then.</summary>
    public class Animator : Behaviour
    {
        private string state = "";
        private double since = StandInPlayer.elapsed;
        public void Play(string stateName) { state = stateName; since = StandInPlayer.elapsed; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { state = state, normalizedTime = (float)(StandInPlayer.elapsed - since) };
    }

    public class AudioSource : Behaviour
    {
        public void Play() { }
        public void PlayOneShot(AudioClip clip) { }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The first active camera tagged MainCamera (else any active camera); one is made if the scene has none.</summary>
        public static Camera main
        {
            get
            {
                var all = StandInPlayer.FindAll(typeof(Camera), false).Cast<Camera>().Where(c => c.enabled).ToList();
                Camera camera = all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
                if (camera != null) return camera;
                var g = new GameObject("Main Camera") { tag = "MainCamera" };
                return g.AddComponent<Camera>();
            }
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Canvas : Behaviour
    {
        public string sortingLayerName = "Default";
    }

    public class BoxCollider : Behaviour { }
}
