using UnityEngine;

/// <summary>
/// The music: its volume, its tracks, and the level of the sound playing that the levels dance to.
/// </summary>
public class Analysis
{
    private const int TRACKS = 3;
    private const int SAMPLES = 256;

    private static readonly float[] s_Samples = new float[SAMPLES];

    private static AudioSource s_Music;
    private static AudioClip[] s_Tracks;
    private static int s_Track;

    /// <summary>
    /// 1 plus the level (root mean square) of the output samples of the sound playing: the effect
    /// in play where AudioManager.FxPlaying says so, else the music. It is 1 in silence and never
    /// falls below (TransitionManager.BringLevel multiplies a rate by it).
    /// </summary>
    public static float ScalingValue
    {
        get
        {
            AudioSource source = AudioManager.Instance.FxPlaying() ? AudioManager.Instance.CurrentSound : Music();
            source.GetOutputData(s_Samples, 0);

            float sum = 0.0f;
            for (int i = 0; i < SAMPLES; i++)
            {
                sum += s_Samples[i] * s_Samples[i];
            }
            return 1.0f + Mathf.Sqrt(sum / SAMPLES);
        }
    }

    /// <summary>
    /// Sets the music's volume, 0 while the player has it switched off, and starts the current
    /// track if it is audible and not playing.
    /// </summary>
    public static void SetVolume(float volume)
    {
        AudioSource music = Music();
        music.volume = Account.Instance.MusicOff() == 1 ? 0.0f : volume;

        if (!music.isPlaying && music.volume > 0.0f)
        {
            music.clip = s_Tracks[s_Track];
            music.Play();
        }
    }

    /// <summary>
    /// Plays the next track, back to the first after the last.
    /// </summary>
    public static void PlayNext()
    {
        AudioSource music = Music();
        s_Track = (s_Track + 1) % TRACKS;
        music.clip = s_Tracks[s_Track];
        music.Play();
    }

    /// <summary>
    /// The scene's music source and the tracks, found again when the scene was reloaded.
    /// </summary>
    private static AudioSource Music()
    {
        if (s_Music == null)
        {
            s_Music = GameObject.Find("/CONSTANTS/MUSIC").GetComponent<AudioSource>();
            s_Music.loop = true;
            s_Tracks = new AudioClip[TRACKS];
            for (int i = 0; i < TRACKS; i++)
            {
                s_Tracks[i] = Resources.Load("Sounds/Music_" + i) as AudioClip;
            }
        }
        return s_Music;
    }
}
