// Stand-in for the Unity engine: cameras, animators and audio.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // Each camera shows one half of a 1920 x 1080 split screen, orthographic, 10 units high.
        private const float viewHeight = 10f;

        public static Camera[] allCameras => FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();

        public int pixelWidth => 1920;
        public int pixelHeight => 540;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 view = Quaternion.Euler(0, 0, -transform.rotation.eulerAngles.z) * (position - transform.position);
            float pixelsPerUnit = pixelHeight / viewHeight;
            return new Vector3(pixelWidth / 2f + view.x * pixelsPerUnit, pixelHeight / 2f + view.y * pixelsPerUnit, view.z);
        }
    }

    public class Animator : Behaviour
    {
        // Nothing is drawn, so the state last asked for is all there is to see.
        public string state { get; private set; }

        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer)
        {
            state = stateName;
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
