// Stand-in for the Unity engine (not Unity's code): the log, the device, input, the camera, sound,
// animation and rendering, with only the members that the game calls. What a device would show
// or do is written to standard error.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            Debug.Log("[device] opens " + url);
        }
    }

    public static class Handheld
    {
        public static void Vibrate()
        {
            Debug.Log("[device] vibrates");
        }
    }

    public static class Input
    {
        internal static bool tapPending;
        internal static bool tapped;

        /// <summary>
        /// True during the frame after a tap on the screen (EngineHost.Tap).
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && tapped;
        }
    }

    public class Camera : Component
    {
        /// <summary>
        /// The camera of the active object tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Loop.ActiveObjects())
                {
                    if (go.CompareTag("MainCamera") && go.GetComponent<Camera>() != null)
                    {
                        return go.GetComponent<Camera>();
                    }
                }
                return null;
            }
        }
    }

    /// <summary>
    /// A muted source plays nothing; an unmuted one writes what it plays to the log.
    /// </summary>
    public class AudioSource : Component
    {
        public bool mute;

        public void Play()
        {
            if (!mute)
            {
                Debug.Log("[sound] " + name + " plays its clip");
            }
        }

        public void Stop()
        {
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (!mute && clip != null)
            {
                Debug.Log("[sound] " + clip.name);
            }
        }
    }

    public class Animation : Component
    {
        public bool Play(string animation)
        {
            Debug.Log("[animation] " + animation);
            return true;
        }
    }

    public class Renderer : Component
    {
        public Material material;
    }
}
