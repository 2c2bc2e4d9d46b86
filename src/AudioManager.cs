/*
 * Plain singleton that keeps the AudioSources registered with AddSource. RefreshAudioSources sets
 * the mute flag of every registered source from the IsCloseVoice setting, so it has to run after
 * that setting changes for the change to apply.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioManager
{
    private static AudioManager instance;

    public List<AudioSource> sources = new List<AudioSource>();

    private AudioManager() { }

    public static AudioManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AudioManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// No duplicate check: adding a source twice keeps two entries, and RemoveAudioSource removes
    /// only one of them.
    /// </summary>
    public void AddSource(AudioSource source)
    {
        this.sources.Add(source);
    }

    public void RemoveAudioSource(AudioSource source)
    {
        if (this.sources.Contains(source))
            this.sources.Remove(source);
    }

    public void RefreshAudioSources()
    {
        foreach (AudioSource source in sources)
        {
            source.mute = UserDataManager.Instance.IsCloseVoice;
        }
    }

}
