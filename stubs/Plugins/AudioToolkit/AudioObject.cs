// Stand-in for the Audio Toolkit plug-in: AudioObject, one sound or song being played (there is no sound device;
// it only records what plays in which category).
using System;

public class AudioObject
{
    public string audioID;
    public string category;

    public AudioObject(string aAudioID, string aCategory)
    {
        audioID = aAudioID;
        category = aCategory;
    }

    /// <summary>The volume it plays at: its category's volume.</summary>
    public float volume
    {
        get { return AudioController.GetCategoryVolume(category); }
    }

    /// <summary>
    /// Turns a linear slider value (0..1) into an amplitude that sounds evenly spaced to the ear:
    /// the slider spans -40 dB..0 dB, so 1 stays 1, 0.5 gives 0.1 and 0 is silence.
    /// </summary>
    public static float TransformVolume(float aVolume)
    {
        if (aVolume <= 0f)
        {
            return 0f;
        }
        return (float)Math.Pow(10.0, 2.0 * (Math.Min(aVolume, 1f) - 1.0));
    }
}
