/*
 * Checks three helpers after GameTest's fresh start: the atlas lookup and its private cache, the
 * audio manager's muting of registered sources, and a dictionary keyed by two keys.
 */
using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

public class HelperTests : GameTest
{
    [Fact]
    public void AtlasGivesItsSpritesAndNullForWhatItLacks()
    {
        Assert.Equal("rotaryCoin", AtlasManager.Instance.GetSpriteByName("UICommon", "rotaryCoin").name);
        Assert.Equal("shopSelect", AtlasManager.Instance.GetSpriteByName("UICommon", "shopSelect").name);
        Assert.Null(AtlasManager.Instance.GetSpriteByName("UICommon", "nothing"));
        Assert.Null(AtlasManager.Instance.GetSpriteByName("NoAtlas", "rotaryCoin"));
        // Reads the private field atlasDic by reflection, so renaming it makes GetField return
        // null and this line throw. Only the atlas that was found is expected in the cache.
        IDictionary cache = (IDictionary)typeof(AtlasManager).GetField("atlasDic", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AtlasManager.Instance);
        Assert.True(cache.Contains("UICommon"));
        Assert.False(cache.Contains("NoAtlas"));
    }

    [Fact]
    public void VoiceSettingMutesEveryRegisteredSourceAtOnce()
    {
        AudioSource kept = new GameObject("kept").AddComponent<AudioSource>();
        AudioSource removed = new GameObject("removed").AddComponent<AudioSource>();
        AudioManager.Instance.AddSource(kept);
        AudioManager.Instance.AddSource(removed);
        AudioManager.Instance.RemoveAudioSource(removed);

        // The setting is expected to reach every source still registered, the main camera's
        // included, but not one removed before.
        User.IsCloseVoice = true;
        Assert.True(kept.mute);
        Assert.True(Camera.main.GetComponent<AudioSource>().mute);
        Assert.False(removed.mute);

        // The key is written straight to PlayerPrefs, so unmuting here depends on
        // RefreshAudioSources reading it back.
        PlayerPrefs.SetInt("IS_CLOSE_VOICE", 0);
        AudioManager.Instance.RefreshAudioSources();
        Assert.False(kept.mute);
    }

    [Fact]
    public void MultiKeyDictionaryGrowsOnlyWhenReadByOuterKey()
    {
        MultiKeyDictionary<string, int, string> map = new MultiKeyDictionary<string, int, string>();
        Assert.False(map.ContainsKey("a", 1));
        Assert.Empty(map);
        map["a"][1] = "one";
        Assert.True(map.ContainsKey("a", 1));
        Assert.False(map.ContainsKey("a", 2));
        // ContainsKey added no entry, but reading an absent outer key does: map["b"] leaves an
        // empty inner map, so Count is 2.
        Assert.Empty(map["b"]);
        Assert.Equal(2, map.Count);
    }
}
