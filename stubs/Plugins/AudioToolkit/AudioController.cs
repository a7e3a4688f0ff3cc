// Stand-in for the Audio Toolkit plug-in: AudioController, plays sounds and music by name. There is no sound
// device: it keeps what plays, in which category, at what volume, and logs one line per play.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
    /// <summary>The category of songs played by PlayMusic.</summary>
    public const string MusicCategory = "MUSIC";

    /// <summary>The category of sounds played by Play (no item table says otherwise here).</summary>
    public const string SoundCategory = "SFX";

    static Dictionary<string, float> mCategoryVolumes = new Dictionary<string, float>();
    static List<AudioObject> mPlaying = new List<AudioObject>();
    static AudioObject mMusic;

    /// <summary>A new controller (one a run, on the persistent manager) starts with nothing playing and full volumes.</summary>
    void Awake()
    {
        mCategoryVolumes.Clear();
        mPlaying.Clear();
        mMusic = null;
    }

    /// <summary>Starts a sound; a sound already playing under that name starts over.</summary>
    public static AudioObject Play(string aAudioID)
    {
        Stop(aAudioID);
        return Begin(aAudioID, SoundCategory);
    }

    /// <summary>Starts a song in place of the one playing.</summary>
    public static AudioObject PlayMusic(string aAudioID)
    {
        StopMusic();
        mMusic = Begin(aAudioID, MusicCategory);
        return mMusic;
    }

    public static void StopMusic()
    {
        if (mMusic != null)
        {
            mPlaying.Remove(mMusic);
            mMusic = null;
        }
    }

    /// <summary>Stops every sound or song playing under that name.</summary>
    public static bool Stop(string aAudioID)
    {
        int lRemoved = mPlaying.RemoveAll(lObject => lObject.audioID == aAudioID);
        if (mMusic != null && mMusic.audioID == aAudioID)
        {
            mMusic = null;
        }
        return lRemoved > 0;
    }

    public static bool IsPlaying(string aAudioID)
    {
        return mPlaying.Exists(lObject => lObject.audioID == aAudioID);
    }

    /// <summary>A category's volume (1 until it is set).</summary>
    public static float GetCategoryVolume(string aCategory)
    {
        float lVolume;
        return mCategoryVolumes.TryGetValue(aCategory, out lVolume) ? lVolume : 1f;
    }

    public static void SetCategoryVolume(string aCategory, float aVolume)
    {
        mCategoryVolumes[aCategory] = aVolume;
        Debug.Log("Audio: " + aCategory + " volume " + aVolume.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
    }

    /// <summary>What is playing now (sounds are never over on their own here: they play until stopped).</summary>
    public static List<AudioObject> GetPlayingAudioObjects()
    {
        return new List<AudioObject>(mPlaying);
    }

    static AudioObject Begin(string aAudioID, string aCategory)
    {
        AudioObject lObject = new AudioObject(aAudioID, aCategory);
        mPlaying.Add(lObject);
        Debug.Log("Audio: play " + aAudioID + " (" + aCategory + ", volume " + lObject.volume.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + ")");
        return lObject;
    }
}
