using UnityEngine;

public static class Util
{
    /// <summary>
    /// Plays the clip Sounds/&lt;name&gt; once on the main camera's source, which AudioManager mutes
    /// with the voice setting.
    /// </summary>
    public static void PlayVoice(string name, float volume = 1f)
    {
        AudioClip clip = Resources.Load<AudioClip>("Sounds/" + name);
        Camera.main.GetComponent<AudioSource>().PlayOneShot(clip, volume);
    }

    /// <summary>
    /// Vibrates the phone unless the player turned shaking off.
    /// </summary>
    public static void ShakeMobile()
    {
        if (!UserDataManager.Instance.IsCloseShake)
        {
            Handheld.Vibrate();
        }
    }

    /// <summary>
    /// The prefab at a path under Resources; null when there is none.
    /// </summary>
    public static GameObject GetObjectByPath(string path)
    {
        return Resources.Load<GameObject>(path);
    }
}
