// Stand-in for the Unity engine's cameras, sprites, sounds, particles and resources.
// Nothing is drawn or heard: each keeps the values it is given, and the host reads them.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width => 720;
        public static int height => 1280;
    }

    // Orthographic: screen pixels run from the bottom-left; orthographicSize is half the view's height.
    public class Camera : Component
    {
        public float orthographicSize = 5;

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (position.x - Screen.width / 2.0f) * unit,
                               eye.y + (position.y - Screen.height / 2.0f) * unit, eye.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 eye = transform.position;
            return new Vector3((position.x - eye.x) / unit + Screen.width / 2.0f,
                               (position.y - eye.y) / unit + Screen.height / 2.0f, position.z - eye.z);
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    // Without a sprite the bounds have no size; with one they are a 1 x 1 square scaled by lossyScale.
    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;

        public Bounds bounds
        {
            get
            {
                Vector3 scale = sprite == null ? new Vector3(0, 0, 0) : transform.lossyScale;
                return new Bounds(transform.position, new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), 0));
            }
        }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1;
        public float startLifetime = 1;
        public Color startColor = Color.white;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;

        public bool isPlaying { get; private set; }

        // How many clips PlayOneShot has played, for the host.
        public int oneShotCount { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip)
        {
            oneShotCount++;
        }
    }

    // Loads Resources/<path>.png or .wav beside the program; null when neither is there.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!File.Exists(file + ".png") && !File.Exists(file + ".wav"))
                return null;
            var found = (T)Activator.CreateInstance(typeof(T));
            found.name = path;
            return found;
        }
    }
}
