/*
 * Holds the player's profile as one lazily created object. Highscore, Money, ProUser and Luck are
 * cached in fields: Init reads them and Save writes them back. Every other value is read and
 * written straight through PlayerPrefs on each call. Counters add to their stored totals, "best"
 * values keep the larger number, and the seen and reviewed flags store 1. A missing key reads as
 * 0, or as "Tiger" for the chosen ball, so a fresh profile starts empty. Init must run before play
 * time is measured, because it starts the clock that SetTimePlayed and GetTimePlayed read.
 */
using UnityEngine;

/// <summary>
/// The player's profile, kept in PlayerPrefs so that it outlives a restart.
/// </summary>
public class Account
{
    private const string HIGHSCORE = "HIGHSCORE";
    private const string MONEY = "MONEY";
    private const string TOTAL_MONEY = "TOTAL_MONEY";
    private const string PRO_USER = "PRO_USER";
    private const string LUCK = "LUCK";
    private const string PERMANENT_LIVES = "PERMANENT_LIVES";
    private const string PERMANENT_BOMBS = "PERMANENT_BOMBS";
    /// <summary>
    /// STAGE_LIVES, STAGE_BOMBS and LEVEL_SCORE are prefixes. The stage number, or world and level,
    /// completes the key: world 3, level 2 is stored under LEVEL_SCORE_3_2.
    /// </summary>
    private const string STAGE_LIVES = "STAGE_LIVES_";
    private const string STAGE_BOMBS = "STAGE_BOMBS_";
    private const string SHOTS = "SHOTS";
    private const string SHOTS_MISSED = "SHOTS_MISSED";
    private const string BEST_COINS = "BEST_COINS";
    private const string BEST_COMBO = "BEST_COMBO";
    private const string SPOTS = "SPOTS";
    private const string BALLS_UNCOVERED = "BALLS_UNCOVERED";
    private const string TIME_PLAYED = "TIME_PLAYED";
    private const string LEVEL_SCORE = "LEVEL_SCORE_";
    private const string LOGGED_IN = "LOGGED_IN";
    private const string REVIEWED = "REVIEWED";
    private const string SEEN_STAGE_MAP = "SEEN_STAGE_MAP";
    private const string SEEN_STAGE_ARROW = "SEEN_STAGE_ARROW";
    private const string SWITCHED_MODE = "SWITCHED_MODE";
    private const string SEEN_STATS = "SEEN_STATS";
    private const string SEEN_SHUFFLE = "SEEN_SHUFFLE";
    private const string SEEN_EXTRA = "SEEN_EXTRA";
    private const string SEEN_BALLS = "SEEN_BALLS";
    private const string SHUFFLE_PREF = "SHUFFLE_PREF";
    private const string SOUND_OFF = "SOUND_OFF";
    private const string MUSIC_OFF = "MUSIC_OFF";
    private const string AD_TARGET_TIME = "AD_TARGET_TIME";
    private const string CHOSEN_BALL = "CHOSEN_BALL";

    // Free throws: 20 worlds of 5 levels. A level's best gives half a star per goal, up to 3
    // stars (6 goals), and a thunder once it reaches THUNDER_SCORE goals.
    private const int WORLDS = 20;
    private const int LEVELS = 5;
    private const int THUNDER_SCORE = 10;

    /// <summary>
    /// Created on first use of Instance with a plain constructor, since the class is not a
    /// MonoBehaviour.
    /// </summary>
    private static Account s_Instance;

    /// <summary>
    /// These four live in memory between Init and Save. Changes to them are lost unless Save runs.
    /// </summary>
    public int Highscore;
    public int Money;
    public bool ProUser;
    public int Luck;

    // Time.realtimeSinceStartup at the last SetTimePlayed (or Init); the seconds since then are not
    // stored yet.
    private float m_ClockStart;

    /// <summary>
    /// The first access only builds an empty object. Init still has to be called to load the stored
    /// values.
    /// </summary>
    public static Account Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new Account();
            }
            return s_Instance;
        }
    }

    public void Init()
    {
        // PlayerPrefs.GetInt returns 0 for a key never written, so a first launch starts with
        // score 0, no money and no pro.
        Highscore = PlayerPrefs.GetInt(HIGHSCORE);
        Money = PlayerPrefs.GetInt(MONEY);
        // The bool is stored as 1 or 0, and any stored value other than 1 reads as false.
        ProUser = PlayerPrefs.GetInt(PRO_USER) == 1;
        Luck = PlayerPrefs.GetInt(LUCK);
        m_ClockStart = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// PlayerPrefs.Save flushes every pending PlayerPrefs change, including those the direct-write
    /// methods made since the last flush, not just these four.
    /// </summary>
    public void Save()
    {
        PlayerPrefs.SetInt(HIGHSCORE, Highscore);
        PlayerPrefs.SetInt(MONEY, Money);
        PlayerPrefs.SetInt(PRO_USER, ProUser ? 1 : 0);
        PlayerPrefs.SetInt(LUCK, Luck);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Adds to the purse and to the coins ever earned; the purse is written by Save.
    /// </summary>
    public void AddMoney(int value)
    {
        Money += value;
        // The stored total is read before adding, so a total of 50 plus a value of 10 stores 60.
        // Money itself waits for Save.
        PlayerPrefs.SetInt(TOTAL_MONEY, TotalMoney() + value);
    }

    /// <summary>
    /// Takes from the purse, saves it and shows it on the coin counter.
    /// </summary>
    public void RemoveMoney(int value)
    {
        // Unlike AddMoney, this saves at once and redraws the coin counter through ShopManager.
        Money -= value;
        Save();
        ShopManager.Instance.RefreshMoney();
    }

    public int TotalMoney()
    {
        return PlayerPrefs.GetInt(TOTAL_MONEY);
    }

    public void SetPro()
    {
        ProUser = true;
        Save();
    }

    /// <summary>
    /// Lives a run brought into the stage at best, 0 where it was never reached; stage 0 always
    /// gives at least one life.
    /// </summary>
    public int GetLivesAtStage(int stage)
    {
        int lives = PlayerPrefs.GetInt(STAGE_LIVES + stage);
        // A stage 0 never reached returns 1. Stage 3 never reached returns 0.
        return stage == 0 ? Mathf.Max(1, lives) : lives;
    }

    public int GetBombsAtStage(int stage)
    {
        return PlayerPrefs.GetInt(STAGE_BOMBS + stage);
    }

    /// <summary>
    /// Keeps the lives and the bombs each at their best, independently.
    /// </summary>
    public void SetStageBest(int stage, int lives, int bombs)
    {
        // Each value is compared only with its own stored best. With 3 lives and 1 bomb stored, a
        // call with 2 lives and 4 bombs keeps 3 lives and stores 4 bombs.
        if (lives > PlayerPrefs.GetInt(STAGE_LIVES + stage))
        {
            PlayerPrefs.SetInt(STAGE_LIVES + stage, lives);
        }
        if (bombs > PlayerPrefs.GetInt(STAGE_BOMBS + stage))
        {
            PlayerPrefs.SetInt(STAGE_BOMBS + stage, bombs);
        }
    }

    public void AddPermanentsAtStage(int stage, int lives, int bombs)
    {
        // This adds on top of the getters' results. For stage 0 the getter's minimum of 1 is part
        // of the sum: no stored lives plus 2 stores 3.
        PlayerPrefs.SetInt(STAGE_LIVES + stage, GetLivesAtStage(stage) + lives);
        PlayerPrefs.SetInt(STAGE_BOMBS + stage, GetBombsAtStage(stage) + bombs);
    }

    public int PermanentLives()
    {
        return PlayerPrefs.GetInt(PERMANENT_LIVES);
    }

    public int PermanentBombs()
    {
        return PlayerPrefs.GetInt(PERMANENT_BOMBS);
    }

    /// <summary>
    /// Adds a finished stretch of play's shots.
    /// </summary>
    public void SetShots(int shots)
    {
        // Adds rather than replaces: 40 stored plus 5 stores 45.
        PlayerPrefs.SetInt(SHOTS, GetShots() + shots);
    }

    public int GetShots()
    {
        return PlayerPrefs.GetInt(SHOTS);
    }

    public void SetShotsMissed(int missed)
    {
        PlayerPrefs.SetInt(SHOTS_MISSED, PlayerPrefs.GetInt(SHOTS_MISSED) + missed);
    }

    public int GetShotsMissedPercent()
    {
        int shots = GetShots();
        // Integer division truncates: 7 missed of 30 shots gives 700 / 30 = 23. With no shots, 0
        // is returned instead of dividing by zero.
        return shots == 0 ? 0 : PlayerPrefs.GetInt(SHOTS_MISSED) * 100 / shots;
    }

    public void SetBestCoins(int coins)
    {
        // A lower value leaves the stored best unchanged.
        PlayerPrefs.SetInt(BEST_COINS, Mathf.Max(coins, GetBestCoins()));
    }

    public int GetBestCoins()
    {
        return PlayerPrefs.GetInt(BEST_COINS);
    }

    public void SetBestCombo(int combo)
    {
        PlayerPrefs.SetInt(BEST_COMBO, Mathf.Max(combo, GetBestCombo()));
    }

    public int GetBestCombo()
    {
        return PlayerPrefs.GetInt(BEST_COMBO);
    }

    /// <summary>
    /// Keeps the most levels discovered in the main mode, of 100.
    /// </summary>
    public void SetSpots(int spots)
    {
        // The value is capped at WORLDS * LEVELS = 100. A call with 120 stores 100, and one below
        // the stored count keeps the stored count.
        PlayerPrefs.SetInt(SPOTS, Mathf.Min(WORLDS * LEVELS, Mathf.Max(spots, GetSpots())));
    }

    public int GetSpots()
    {
        return PlayerPrefs.GetInt(SPOTS);
    }

    public void UncoverBall()
    {
        PlayerPrefs.SetInt(BALLS_UNCOVERED, BallsUncovered() + 1);
    }

    public int BallsUncovered()
    {
        return PlayerPrefs.GetInt(BALLS_UNCOVERED);
    }

    /// <summary>
    /// Stores the whole seconds played since the last call; the fraction stays on the clock.
    /// </summary>
    public void SetTimePlayed()
    {
        // The cast drops the fraction. 12.7 seconds since the clock start stores 12 and moves the
        // clock on by 12, so 0.7 carries into the next call.
        int seconds = (int)(Time.realtimeSinceStartup - m_ClockStart);
        m_ClockStart += seconds;
        PlayerPrefs.SetInt(TIME_PLAYED, PlayerPrefs.GetInt(TIME_PLAYED) + seconds);
    }

    /// <summary>
    /// Time played so far, e.g. "2h 05m 09s".
    /// </summary>
    public string GetTimePlayed()
    {
        // The seconds not yet stored are added, so the display is current without writing
        // anything. For 7509 seconds: 7509 / 3600 = 2 hours, 7509 / 60 % 60 = 5 minutes, 7509 % 60
        // = 9 seconds.
        int seconds = PlayerPrefs.GetInt(TIME_PLAYED) + (int)(Time.realtimeSinceStartup - m_ClockStart);
        // Hours are not wrapped, and minutes and seconds are padded to two digits.
        return (seconds / 3600) + "h " + (seconds / 60 % 60).ToString("00") + "m " + (seconds % 60).ToString("00") + "s";
    }

    public void SetLevelScore(int world, int level, int score)
    {
        // Only an improvement on the level's stored best is written.
        if (score > GetLevelScore(world, level))
        {
            PlayerPrefs.SetInt(LEVEL_SCORE + world + "_" + level, score);
        }
    }

    public int GetLevelScore(int world, int level)
    {
        return PlayerPrefs.GetInt(LEVEL_SCORE + world + "_" + level);
    }

    public float GetLevelStars(int world, int level)
    {
        // A score of 5 gives 2.5 stars. A score of 6 or more gives the cap of 3.
        return Mathf.Min(3.0f, GetLevelScore(world, level) * 0.5f);
    }

    public float GetTotalStars()
    {
        // All 100 levels are summed, so the total ranges from 0 to 300 in steps of 0.5.
        float stars = 0.0f;
        for (int world = 0; world < WORLDS; world++)
        {
            for (int level = 0; level < LEVELS; level++)
            {
                stars += GetLevelStars(world, level);
            }
        }
        return stars;
    }

    public int GetTotalThunders()
    {
        int thunders = 0;
        for (int world = 0; world < WORLDS; world++)
        {
            for (int level = 0; level < LEVELS; level++)
            {
                // A best of 10 counts as a thunder, a best of 9 does not.
                if (GetLevelScore(world, level) >= THUNDER_SCORE)
                {
                    thunders++;
                }
            }
        }
        return thunders;
    }

    /// <summary>
    /// Flags are returned as int. Those set by the Set...Viewed and SetReviewTrue methods read 1
    /// once set, and no method here clears them.
    /// </summary>
    public void SetLoggedIn(int value)
    {
        PlayerPrefs.SetInt(LOGGED_IN, value);
    }

    public int HasLoggedIn()
    {
        return PlayerPrefs.GetInt(LOGGED_IN);
    }

    public void SetReviewTrue()
    {
        PlayerPrefs.SetInt(REVIEWED, 1);
    }

    public int HasReviewed()
    {
        return PlayerPrefs.GetInt(REVIEWED);
    }

    public void SetStageMapViewed()
    {
        PlayerPrefs.SetInt(SEEN_STAGE_MAP, 1);
    }

    public int HasSeenStageMap()
    {
        return PlayerPrefs.GetInt(SEEN_STAGE_MAP);
    }

    public void SetStageArrowViewed()
    {
        PlayerPrefs.SetInt(SEEN_STAGE_ARROW, 1);
    }

    public int HasSeenStageArrow()
    {
        return PlayerPrefs.GetInt(SEEN_STAGE_ARROW);
    }

    public void SetSwitchedMode()
    {
        PlayerPrefs.SetInt(SWITCHED_MODE, 1);
    }

    public int HasSwitchedMode()
    {
        return PlayerPrefs.GetInt(SWITCHED_MODE);
    }

    public void SetStatsViewed()
    {
        PlayerPrefs.SetInt(SEEN_STATS, 1);
    }

    public int HasSeenStats()
    {
        return PlayerPrefs.GetInt(SEEN_STATS);
    }

    public void SetShuffleViewed()
    {
        PlayerPrefs.SetInt(SEEN_SHUFFLE, 1);
    }

    public int HasSeenShuffle()
    {
        return PlayerPrefs.GetInt(SEEN_SHUFFLE);
    }

    public void SetExtraViewed()
    {
        PlayerPrefs.SetInt(SEEN_EXTRA, 1);
    }

    public int HasSeenExtra()
    {
        return PlayerPrefs.GetInt(SEEN_EXTRA);
    }

    public void SetBallsViewed()
    {
        PlayerPrefs.SetInt(SEEN_BALLS, 1);
    }

    public int HasSeenBalls()
    {
        return PlayerPrefs.GetInt(SEEN_BALLS);
    }

    /// <summary>
    /// The shuffle, sound and music settings store whatever int they are given, and the getters
    /// return it unchanged.
    /// </summary>
    public void SetShufflePref(int pref)
    {
        PlayerPrefs.SetInt(SHUFFLE_PREF, pref);
    }

    public int GetShufflePref()
    {
        return PlayerPrefs.GetInt(SHUFFLE_PREF);
    }

    public void SetSoundOff(int off)
    {
        PlayerPrefs.SetInt(SOUND_OFF, off);
    }

    public int SoundOff()
    {
        return PlayerPrefs.GetInt(SOUND_OFF);
    }

    public void SetMusicOff(int off)
    {
        PlayerPrefs.SetInt(MUSIC_OFF, off);
    }

    public int MusicOff()
    {
        return PlayerPrefs.GetInt(MUSIC_OFF);
    }

    public void SetAdTargetTime(int time)
    {
        PlayerPrefs.SetInt(AD_TARGET_TIME, time);
    }

    public int GetAdTargetTime()
    {
        return PlayerPrefs.GetInt(AD_TARGET_TIME);
    }

    public void SetChosenBall(string name)
    {
        PlayerPrefs.SetString(CHOSEN_BALL, name);
    }

    public string GetChosenBall()
    {
        // Until a ball is chosen, "Tiger" is returned.
        return PlayerPrefs.GetString(CHOSEN_BALL, "Tiger");
    }

    /// <summary>
    /// Posts the highscore to the main leaderboard under GooglePlayManager's rule, then hands the local player's position in
    /// it (0 when not listed) to the rank screen.
    /// </summary>
    public void AddHighScoreToLeaderboard()
    {
        // The score is posted first. LoadScores then runs asynchronously, so the rank arrives
        // later, in the callback.
        GooglePlayManager.Instance.PostScore();
        Social.LoadScores(GooglePlayManager.LEADERBOARD, (scores) =>
        {
            int rank = 0;
            foreach (var score in scores)
            {
                // The whole list is scanned. If the local player appears more than once, the last
                // match's rank is used.
                if (score.userID == Social.localUser.id)
                {
                    rank = score.rank;
                }
            }
            // Called inside the callback, so the rank screen updates only once the scores have
            // loaded.
            MenuManager.Instance.SetRank(rank);
        });
    }
}
