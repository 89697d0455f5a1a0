using UnityEngine;

/// <summary>
/// The music: its volume, its tracks and the beat that the levels dance to.
/// </summary>
public class Analysis
{
    private const int TRACKS = 3;

    private static AudioSource s_Music;
    private static AudioClip[] s_Tracks;
    private static int s_Track;

    /// <summary>
    /// The beat's scale: 1 plus a pulse of up to 0.15 twice a second, at the music's volume, so it
    /// never falls below 1 (TransitionManager.BringLevel multiplies a rate by it).
    /// </summary>
    public static float ScalingValue
    {
        get
        {
            float volume = s_Music == null ? 0.0f : s_Music.volume;
            return 1.0f + 0.15f * volume * Mathf.Abs(Mathf.Sin(Time.time * Mathf.PI * 2.0f));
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
