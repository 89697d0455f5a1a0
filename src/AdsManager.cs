/*
 * Runs a timed coin-bonus button: a click plays an ad (or, for pro users, pays out directly), and
 * a completed or skipped ad adds random coins and starts a 600-second cooldown. The cooldown end
 * is stored as an absolute second count in Account, so it survives restarts and is reloaded in
 * Init. Update must be called every frame: it checks the clock about once a second, shows a mm :
 * ss countdown while the button is visible and ends the cooldown with "Coins!". Clicks are
 * detected in Update by a raycast against collider names. Init must run before Update, Show or
 * Hide, since those use the scene objects it finds.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager
{
    /// <summary>
    /// Created on first access to Instance; there is one shared instance.
    /// </summary>
    static AdsManager s_Instance = null;
    bool m_CounterRunning;
    bool m_Showing;
    tk2dTextMesh m_GiftTimer;
    GameObject m_AdCoinsParticles;
    GameObject m_MainButton;

    GameObject m_ProButton;
    GameObject m_AdsButton;

    /// <summary>
    /// Absolute time, in GetCurrentTime seconds, at which the next bonus unlocks; zero or any past
    /// value means it is already available.
    /// </summary>
    int m_TargetTime;
    /// <summary>
    /// Frame time accumulated up to 1.0, so Update does its clock check about once per second
    /// rather than every frame.
    /// </summary>
    float m_AdTimer;
    /// <summary>
    /// Kept for HandleResult, because the ad callback gets only the result and not who asked for
    /// the ad.
    /// </summary>
    int m_Source;
    int m_Viewed;

    // call me
    public static AdsManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new AdsManager();
            }
            return s_Instance;
        }
    }

    /// <summary>
    /// Tries the rewarded placement first and falls back to ShowNormalAd when it is not ready; both
    /// routes report back through HandleResult.
    /// </summary>
    public void ShowRewardedAd(int source)
    {
        m_Source = source;
       
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleResult };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            ShowNormalAd(source);
        }
    }

    public void ShowNormalAd(int source)
    {
        m_Source = source;

        if (Advertisement.IsReady())
        {
            var options = new ShowOptions { resultCallback = HandleResult };
            Advertisement.Show(string.Empty, options);
        }
        else
        {
            m_GiftTimer.text = "try later";
        }
    }

    /// <summary>
    /// Source 0 hands the reward to HUDManager; any other source pays coins here, with finishing
    /// paying more than skipping. Failed gives nothing and starts no cooldown.
    /// </summary>
    void HandleResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                if (m_Source == 0)
                    HUDManager.Instance.GiveReward();
                else
                    GiveReward(130, 300);

                break;
            case ShowResult.Skipped:

                if (m_Source == 0)
                    HUDManager.Instance.GiveReward();
                else
                    GiveReward(100, 200);

                break;
            case ShowResult.Failed:
                break;
        }
    }

    /// <summary>
    /// Returns whole seconds since a fixed reference moment in local time, so stored target times
    /// compare directly across sessions.
    /// </summary>
    int GetCurrentTime()
    {
        System.DateTime start = new System.DateTime(2016, 1, 1);
        System.DateTime end = System.DateTime.Now;

        long elapsedTicks = end.Ticks - start.Ticks;
        System.TimeSpan elapsedSpan = new System.TimeSpan(elapsedTicks);

        return (int)elapsedSpan.TotalSeconds;
    }


    /// <summary>
    /// Pays a random amount, persists it, refreshes the shop display, then starts the cooldown.
    /// Resetting m_AdTimer makes the next clock check happen one second later, so "+value" stays
    /// visible for about a second before the countdown replaces it.
    /// </summary>
    void GiveReward(int startRange, int endRange)
    {
        m_AdTimer = 0;
        // Unity's integer Random.Range excludes the upper bound, so (130, 300) yields 130 to 299.
        int value = Random.Range(startRange, endRange);
        Account.Instance.AddMoney(value);
        Account.Instance.Save();
        ShopManager.Instance.RefreshMoney();

        m_GiftTimer.text = "+" + value;

        m_CounterRunning = true;
        // 600 seconds gives a ten-minute cooldown; it is saved so a restart resumes the same
        // countdown.
        m_TargetTime = GetCurrentTime() + 600;
        Account.Instance.SetAdTargetTime(m_TargetTime);

        ++m_Viewed;
        if (m_Viewed > 5) m_Viewed = 0;

        m_AdCoinsParticles.GetComponent<ParticleSystem>().Play();
        ShopManager.Instance.HandleTransactionHud(value);
    }

    public void Init()
    {
        m_AdsButton = GameObject.Find("/CONSTANTS/BonusCoinsMain/BonusCoins");
        m_ProButton= GameObject.Find("/CONSTANTS/BonusCoinsMain/BonusCoinsPro");
      
        if (Account.Instance.ProUser)
        {
            m_AdsButton.SetActive(false);
        }
        else
        {
            m_ProButton.SetActive(false);

        }



        m_TargetTime = Account.Instance.GetAdTargetTime();

        // A stored target more than one full cooldown ahead of the clock cannot come from
        // GiveReward, so it is discarded and the bonus becomes available.
        if ((m_TargetTime - GetCurrentTime()) > 600)
        {

            Account.Instance.SetAdTargetTime(0);
            m_TargetTime = 0;
        }


        // The counter always starts; with a past or zero target, the first clock check ends it and
        // shows "Coins!".
        m_CounterRunning = true;

        m_AdCoinsParticles = GameObject.Find("/CONSTANTS/BonusCoinsMain/CoinParticles");
        m_GiftTimer = GameObject.Find("/CONSTANTS/BonusCoinsMain/Timer").GetComponent<tk2dTextMesh>();
        m_MainButton = GameObject.Find("/CONSTANTS/BonusCoinsMain");
        // Runs last because Hide needs m_MainButton, which is found on the line above.
        Hide();
    }


    public void ReplaceButton()
    {
        m_AdsButton.SetActive(false);
        m_ProButton.SetActive(true);
    }




    public void Update()
    {
        

        if (m_CounterRunning)
        {
            if (m_AdTimer < 1.0f)
                m_AdTimer = Mathf.Min(1.0f, m_AdTimer + Time.deltaTime);

            // Mathf.Min clamps at exactly 1.0f, so this equality is reliably reached once a second
            // of frame time has built up.
            if (m_AdTimer == 1.0f)
            {
                m_AdTimer = 0;
                int currentTime = GetCurrentTime();

                if (currentTime >= m_TargetTime)
                {
                    m_CounterRunning = false;
                    m_GiftTimer.text = "Coins!";
                }

                if (m_Showing)
                {
                    if (GetCurrentTime() < m_TargetTime)
                    {
                        int difference = m_TargetTime - GetCurrentTime();

                        // Example: 125 seconds left gives 125 / 60 = 2 and 125 % 60 = 5, shown as
                        // "02 : 05".
                        string minutes = Mathf.Floor(difference / 60).ToString("00");
                        string seconds = Mathf.Floor(difference % 60).ToString("00");

                        m_GiftTimer.text = minutes + " : " + seconds;
                    }
                }
            }
        }

        CheckMouse();
    }

    public void Hide()
    {
        m_MainButton.SetActive(false);
        m_Showing = false;
    }

    public void Show()
    {
        m_MainButton.SetActive(true);

        m_Showing = true;
        // Setting the timer to 1.0 makes the next Update refresh the countdown at once, instead of
        // up to a second later.
        m_AdTimer = 1.0f;
    }

    void CheckMouse()
    {
        // Buttons
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit = new RaycastHit();

            if (Physics.Raycast(ray, out hit, 100.0f))
            {
                switch (hit.collider.name)
                {
                    case "BonusCoins":
                        if (!m_CounterRunning)
                        {
                            AudioManager.Instance.PlayClick();
                            // The range is 0 to 3, so values 2 and 3 (half the cases) try the
                            // rewarded ad and 0 and 1 the normal one; both pass source 1, so coins
                            // are paid here.
                            int rnd = Random.Range(0,4);

                            if(rnd>1)
                                ShowRewardedAd(1);
                            else
                                ShowNormalAd(1);
                        }
                        break;

                    case "BonusCoinsPro":
                        AudioManager.Instance.PlayClick();
                        // The click sound plays even during the cooldown, but coins are granted
                        // without an ad only once it has ended.
                        if (!m_CounterRunning)
                        {
                            GiveReward(100, 300);
                        }
                        break;


                }

            }
        }
    }
}
