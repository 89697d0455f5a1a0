/*
 * Central sound player: Init binds each GameAudio value to an AudioSource found in the scene and
 * stores each source's inspector volume scaled by a 0.9 amplifier. Every play call sets the source
 * volume to that stored value times SfxVolume, so the stored base is never overwritten.
 * CurrentSound tracks the last sound started through Play or PlayBasketPop. Update reads it to
 * bend the ball sound's pitch with ball speed, and FxPlaying reads it to report which effect is
 * playing. Init must run before any other member, and SetBallSound after Init.
 */
using UnityEngine;

public class AudioManager
{
    /// <summary>
    /// Created on first access to Instance; there is one shared instance.
    /// </summary>
    static AudioManager s_Instance = null;

    /// <summary>
    /// Values are used directly as indexes into m_Sounds, so they must stay sequential from zero. A
    /// new value needs a larger array in Init and a slot filled there.
    /// </summary>
    public enum GameAudio
    {
        NewHighScore,		//0
        Reload,				//1
        SignHit,			//2
        Goal,				//3
        OpenFloor,			//4
        Switch,				//5
        BringLevel,			//6
        Paint,				//7
        RemoveBackprint,	//8
        CoinCollect,		//9
        BallSound,			//10
        Fireworks,			//11
        BonusRound,			//12
        GameOver,			//13
        SpinSound,			//14
        EndSpinSound,		//15
        CoinsGoUp,			//16
        CoinsStop,			//17
        Checkpoint,			//18
        EnterBasket,		//19
        Click,				//20
        AddLife,			//21
        Purchase,			//22

        BombLeft,			//23
        ShuffleOn,			//24
        ShuffleOff,			//25
        ExtraOn,			//26
        Drumroll,			//27
        Bubble,				//28
        BallDrums
    }

    /// <summary>
    /// Pairs a scene AudioSource with its base volume, already multiplied by the amplifier.
    /// </summary>
    public struct AudioFile
    {
        public AudioSource Sound;
        public float Volume;
    }

    AudioFile[] m_Sounds;
    public AudioSource CurrentSound;

    /// <summary>
    /// Multiplies every stored volume when a sound plays; as an int, 0 silences effects and 1 plays
    /// them at the stored base volume.
    /// </summary>
    public int SfxVolume;
    /// <summary>
    /// Index of the effect FxPlaying last found playing, limited to slots 0 to 4.
    /// </summary>
    public int FxInPlay;

    float m_Amplifier;
    AudioClip[] m_Pops;

    /// <summary>
    /// True while the ball sound plays through Play; Update then drives its pitch, and any other
    /// play call clears it.
    /// </summary>
    bool m_BallSoundPlaying;
    /// <summary>
    /// Pitch passed to Play for the ball sound; Update adds a speed term on top of it.
    /// </summary>
    float m_BallStartPitch;

    // call me
    public static AudioManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new AudioManager();
            }
            return s_Instance;
        }
    }

    public void Init()
    {
        // Three pop clips, chosen by PlayBasketPop according to the score or combo.
        m_Pops = new AudioClip[3];
        for (int i = 0; i < m_Pops.Length; ++i)
        {
            string name = "Sounds/POP_" + i;
            m_Pops[i] = (AudioClip)Resources.Load(name);
        }




        // 30 slots cover the enum from NewHighScore (0) to BallDrums (29), and each slot is filled
        // below.
        m_Sounds = new AudioFile[30];
        m_Sounds[(int)GameAudio.Goal].Sound = GameObject.Find("/CONSTANTS/SOUNDS/GoalSound").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.Goal].Volume = m_Sounds[(int)GameAudio.Goal].Sound.volume;

        m_Sounds[(int)GameAudio.AddLife].Sound = GameObject.Find("/CONSTANTS/SOUNDS/AddLife").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.AddLife].Volume = m_Sounds[(int)GameAudio.AddLife].Sound.volume;

        m_Sounds[(int)GameAudio.NewHighScore].Sound = GameObject.Find("/CONSTANTS/SOUNDS/HighScoreSound").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.NewHighScore].Volume = m_Sounds[(int)GameAudio.NewHighScore].Sound.volume;
        m_Sounds[(int)GameAudio.Reload].Sound = GameObject.Find("/CONSTANTS/SOUNDS/ReloadSound").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.Reload].Volume = m_Sounds[(int)GameAudio.Reload].Sound.volume;

        m_Sounds[(int)GameAudio.SignHit].Sound = GameObject.Find("/CONSTANTS/SOUNDS/SignHit").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.SignHit].Volume = m_Sounds[(int)GameAudio.SignHit].Sound.volume;

        m_Sounds[(int)GameAudio.EnterBasket].Sound = GameObject.Find("/CONSTANTS/SOUNDS/EnterBasket").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.EnterBasket].Volume = m_Sounds[(int)GameAudio.EnterBasket].Sound.volume;


        m_Sounds[(int)GameAudio.BonusRound].Sound = GameObject.Find("/CONSTANTS/SOUNDS/BonusRoundSound").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.BonusRound].Volume = m_Sounds[(int)GameAudio.BonusRound].Sound.volume;

        m_Sounds[(int)GameAudio.OpenFloor].Sound = GameObject.Find("/CONSTANTS/SOUNDS/OpenFloor").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.OpenFloor].Volume = m_Sounds[(int)GameAudio.OpenFloor].Sound.volume;
        m_Sounds[(int)GameAudio.Switch].Sound = GameObject.Find("/CONSTANTS/SOUNDS/Switch").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.Switch].Volume = m_Sounds[(int)GameAudio.Switch].Sound.volume;
        m_Sounds[(int)GameAudio.BringLevel].Sound = GameObject.Find("/CONSTANTS/SOUNDS/LevelLand").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.BringLevel].Volume = m_Sounds[(int)GameAudio.BringLevel].Sound.volume;
        m_Sounds[(int)GameAudio.Paint].Sound = GameObject.Find("/CONSTANTS/SOUNDS/Paint").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.Paint].Volume = m_Sounds[(int)GameAudio.Paint].Sound.volume;
        m_Sounds[(int)GameAudio.RemoveBackprint].Sound = GameObject.Find("/CONSTANTS/SOUNDS/RemoveBackprint").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.RemoveBackprint].Volume = m_Sounds[(int)GameAudio.RemoveBackprint].Sound.volume;
        m_Sounds[(int)GameAudio.CoinCollect].Sound = GameObject.Find("/CONSTANTS/SOUNDS/CoinSound").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.CoinCollect].Volume = m_Sounds[(int)GameAudio.CoinCollect].Sound.volume;
        m_Sounds[(int)GameAudio.BallSound].Sound = GameObject.Find("/CONSTANTS/SOUNDS/BallSound").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.BallSound].Volume = m_Sounds[(int)GameAudio.BallSound].Sound.volume;
        m_Sounds[(int)GameAudio.Fireworks].Sound = GameObject.Find("/CONSTANTS/SOUNDS/FireworksSound").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.Fireworks].Volume = m_Sounds[(int)GameAudio.Fireworks].Sound.volume;

        m_Sounds[(int)GameAudio.Click].Sound = GameObject.Find("/CONSTANTS/SOUNDS/ClickSound").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.Click].Volume = m_Sounds[(int)GameAudio.Click].Sound.volume;
        m_Sounds[(int)GameAudio.GameOver].Sound = GameObject.Find("/CONSTANTS/SOUNDS/GameOverSound").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.GameOver].Volume = m_Sounds[(int)GameAudio.GameOver].Sound.volume;
        m_Sounds[(int)GameAudio.SpinSound].Sound = GameObject.Find("/CONSTANTS/SOUNDS/SpinSound").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.SpinSound].Volume = m_Sounds[(int)GameAudio.SpinSound].Sound.volume;
        m_Sounds[(int)GameAudio.EndSpinSound].Sound = GameObject.Find("/CONSTANTS/SOUNDS/EndSpinSound").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.EndSpinSound].Volume = m_Sounds[(int)GameAudio.EndSpinSound].Sound.volume;
        m_Sounds[(int)GameAudio.CoinsGoUp].Sound = GameObject.Find("/CONSTANTS/SOUNDS/CoinsGoUp").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.CoinsGoUp].Volume = m_Sounds[(int)GameAudio.CoinsGoUp].Sound.volume;
        m_Sounds[(int)GameAudio.CoinsStop].Sound = GameObject.Find("/CONSTANTS/SOUNDS/CoinsStop").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.CoinsStop].Volume = m_Sounds[(int)GameAudio.CoinsStop].Sound.volume;
        m_Sounds[(int)GameAudio.Checkpoint].Sound = GameObject.Find("/CONSTANTS/SOUNDS/Checkpoint").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.Checkpoint].Volume = m_Sounds[(int)GameAudio.Checkpoint].Sound.volume;

        m_Sounds[(int)GameAudio.Purchase].Sound = GameObject.Find("/CONSTANTS/SOUNDS/Purchase").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.Purchase].Volume = m_Sounds[(int)GameAudio.Purchase].Sound.volume;


        m_Sounds[(int)GameAudio.BombLeft].Sound = GameObject.Find("/CONSTANTS/SOUNDS/BombsScale").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.BombLeft].Volume = m_Sounds[(int)GameAudio.BombLeft].Sound.volume;

        m_Sounds[(int)GameAudio.ShuffleOn].Sound = GameObject.Find("/CONSTANTS/SOUNDS/ShuffleOn").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.ShuffleOn].Volume = m_Sounds[(int)GameAudio.ShuffleOn].Sound.volume;

        m_Sounds[(int)GameAudio.ShuffleOff].Sound = GameObject.Find("/CONSTANTS/SOUNDS/ShuffleOff").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.ShuffleOff].Volume = m_Sounds[(int)GameAudio.ShuffleOff].Sound.volume;

        m_Sounds[(int)GameAudio.ExtraOn].Sound = GameObject.Find("/CONSTANTS/SOUNDS/ExtraOn").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.ExtraOn].Volume = m_Sounds[(int)GameAudio.ExtraOn].Sound.volume;

        m_Sounds[(int)GameAudio.Drumroll].Sound = GameObject.Find("/CONSTANTS/SOUNDS/Drumroll").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.Drumroll].Volume = m_Sounds[(int)GameAudio.Drumroll].Sound.volume;

        m_Sounds[(int)GameAudio.Bubble].Sound = GameObject.Find("/CONSTANTS/SOUNDS/Bubble").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.Bubble].Volume = m_Sounds[(int)GameAudio.Bubble].Sound.volume;

        m_Sounds[(int)GameAudio.BallDrums].Sound = GameObject.Find("/CONSTANTS/SOUNDS/BallDrums").GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.BallDrums].Volume = m_Sounds[(int)GameAudio.BallDrums].Sound.volume;

        m_Amplifier = 0.9f;
        // Indexing a struct array gives the element itself, not a copy, so this scales the stored
        // volumes in place. Example: an inspector volume of 0.8 becomes 0.72.
        for (int i = 0; i < m_Sounds.Length; ++i)
            m_Sounds[i].Volume *= m_Amplifier;

        Analysis.SetVolume(m_Amplifier);
    }

    /// <summary>
    /// Must be called each frame to keep the ball sound's pitch tied to ball speed. Once the source
    /// stops, the flag clears and later frames leave the pitch alone.
    /// </summary>
    public void Update()
    {
        if (m_BallSoundPlaying)
        {
            if (!CurrentSound.isPlaying)
            {
                m_BallSoundPlaying = false;
            }

            // Example: an average velocity of 100 adds 0.5 to the start pitch. A NaN speed falls
            // back to the unmodified start pitch.
            float pitch = RubberScript.AverageVelocity * 0.005f;

            if (float.IsNaN(pitch))
                CurrentSound.pitch = m_BallStartPitch;
            else
                CurrentSound.pitch = m_BallStartPitch + pitch;
        }
    }

    /// <summary>
    /// Rebinds the ball slot to the current ball's own AudioSource. The amplifier is applied here
    /// because Init's scaling loop has already run.
    /// </summary>
    public void SetBallSound()
    {
        m_Sounds[(int)GameAudio.BallSound].Sound = TigerManager.Instance.Ball.GetComponent<AudioSource>();
        m_Sounds[(int)GameAudio.BallSound].Volume = m_Sounds[(int)GameAudio.BallSound].Sound.volume * m_Amplifier;
    }

    public void PlayScoreFlying()
    {
        m_Sounds[(int)GameAudio.SignHit].Sound.volume = m_Sounds[(int)GameAudio.SignHit].Volume * SfxVolume;
        m_Sounds[(int)GameAudio.SignHit].Sound.Play();
    }

    /// <summary>
    /// Stops the ball pitch tracking and picks a pop clip by combo or free-throw score: up to 3
    /// uses POP_0, 4 or 5 uses POP_1, above 5 uses POP_2. Modes not listed keep whatever clip was
    /// set last. The caller's pitch is applied either way.
    /// </summary>
    public void PlayBasketPop(float pitch)
    {
        m_BallSoundPlaying = false;

        switch (TigerManager.Instance.CurrentMode)
        {
            case TigerManager.GameMode.FreeThrows:
                if (HUDManager.Instance.CurrentScore <= 3)
                {
                    m_Sounds[(int)GameAudio.Goal].Sound.clip = m_Pops[0];
                }
                else if (HUDManager.Instance.CurrentScore > 3 && HUDManager.Instance.CurrentScore <= 5)
                {
                    m_Sounds[(int)GameAudio.Goal].Sound.clip = m_Pops[1];
                }
                else if (HUDManager.Instance.CurrentScore > 5)
                {
                    m_Sounds[(int)GameAudio.Goal].Sound.clip = m_Pops[2];
                }
                break;

            case TigerManager.GameMode.TimeAttack:
            case TigerManager.GameMode.HighScore:
            case TigerManager.GameMode.InGameChallenge:
                if (TigerManager.Instance.Combo <= 3)
                {
                    m_Sounds[(int)GameAudio.Goal].Sound.clip = m_Pops[0];
                }
                else if (TigerManager.Instance.Combo > 3 && TigerManager.Instance.Combo <= 5)
                {
                    m_Sounds[(int)GameAudio.Goal].Sound.clip = m_Pops[1];
                }
                else if (TigerManager.Instance.Combo > 5)
                {
                    m_Sounds[(int)GameAudio.Goal].Sound.clip = m_Pops[2];
                }
                break;


        }
        m_Sounds[(int)GameAudio.Goal].Sound.pitch = pitch;
        m_Sounds[(int)GameAudio.Goal].Sound.volume = m_Sounds[(int)GameAudio.Goal].Volume * SfxVolume;
        // Recorded as CurrentSound so that FxPlaying can report the goal sound (slot 3) while it
        // plays.
        CurrentSound = m_Sounds[(int)GameAudio.Goal].Sound;

        CurrentSound.Play();
    }

    public void PlayClick()
    {
        m_BallSoundPlaying = false;

        m_Sounds[(int)GameAudio.Click].Sound.volume = m_Sounds[(int)GameAudio.Click].Volume * SfxVolume;
        m_Sounds[(int)GameAudio.Click].Sound.Play();
    }

    public void PlaySpin()
    {
        m_Sounds[(int)GameAudio.SpinSound].Sound.volume = m_Sounds[(int)GameAudio.SpinSound].Volume * SfxVolume;
        m_Sounds[(int)GameAudio.SpinSound].Sound.Play();
    }

    public void StopSpin()
    {
        m_Sounds[(int)GameAudio.SpinSound].Sound.Stop();
    }

    public void StopCoinCount()
    {
        m_Sounds[(int)GameAudio.CoinsGoUp].Sound.Stop();
    }

    /// <summary>
    /// A pitch of 0 leaves the source's current pitch unchanged. Only the ball sound turns on pitch
    /// tracking in Update.
    /// </summary>
    public void Play( GameAudio sound, float pitch)
    {
        m_BallSoundPlaying = false;

        CurrentSound = m_Sounds[(int)sound].Sound;
        if (pitch != 0)
            CurrentSound.pitch = pitch;
        m_Sounds[(int)sound].Sound.volume = m_Sounds[(int)sound].Volume * SfxVolume;
        CurrentSound.Play();

        if (sound == GameAudio.BallSound)
        {
            m_BallStartPitch = pitch;
            m_BallSoundPlaying = true;
        }
    }

    /// <summary>
    /// Points CurrentSound at a slot without playing it, so that later reads of CurrentSound see
    /// that source.
    /// </summary>
    public void SetForAnalysis(GameAudio sound)
    {
        m_BallSoundPlaying = false;

        CurrentSound = m_Sounds[(int)sound].Sound;
    }

    /// <summary>
    /// Returns true while one of the first five effects (NewHighScore, Reload, SignHit, Goal,
    /// OpenFloor) is the current sound and still playing, and records its slot in FxInPlay.
    /// </summary>
    public bool FxPlaying()
    {
        // An AddLife current sound reports true at once, without checking playback, and
        // CurrentSound is switched to SignHit for the next call.
        if (CurrentSound == m_Sounds[(int)GameAudio.AddLife].Sound)
        {
            CurrentSound = m_Sounds[(int)GameAudio.SignHit].Sound;
            return true;
        }

        if (CurrentSound != null && CurrentSound.isPlaying)
        {
            // Example: after PlayBasketPop, CurrentSound is slot 3, so while it plays FxInPlay
            // becomes 3. The ball sound (slot 10) is outside this range and gives false.
            for (int i = 0; i < 5; ++i)
            {
                if (CurrentSound == m_Sounds[i].Sound)
                {
                    FxInPlay = i;
                    return true;
                }
            }

        }
        return false;
    }

}
