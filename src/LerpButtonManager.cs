/*
 * Plays a press animation on one UI object at a time through a single lazily created instance. Set
 * picks the object and records its scale. Each Update call while active shrinks it to 80% and then
 * grows it back over a timer running from 0 to 2. Set calls are ignored until the animation ends,
 * and it only advances when Update is called.
 */
using UnityEngine;

public class LerpButtonManager
{
	public enum Button
	{
		LivesPack,
		BombsPack,
		PermaLife,
		PermaBomb,
		PermaLuck,
		ProButton,
		RestoreButton,
		ExtraLife,
		ExtraBomb,
		Leaderboard,
		PlayIcon,
		FT_Leaderboard,
		GoogleLb,
		GoogleAchiev
	};

	public static LerpButtonManager Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = new LerpButtonManager(); 
			}

			return s_Instance;
		}
	}
	private static LerpButtonManager s_Instance;

	private bool m_Activated = false;
	private GameObject m_TargetObject;
	private float m_Timer = 0;
	private Vector3 m_StartScale;
	private Vector3 m_TargetScale;

	public void Update ()
	{
		if (m_Activated)
			Scale();
	}

	public void Set (Button button)
	{
		if (m_Activated)
			return;

		switch (button)
		{
			case Button.PermaLife : m_TargetObject = ShopManager.Instance.BuyLife; break;
			case Button.PermaBomb : m_TargetObject = ShopManager.Instance.BuyBomb; break;
			case Button.PermaLuck : m_TargetObject = ShopManager.Instance.BuyLuck; break;
			case Button.ProButton : m_TargetObject = MenuManager.Instance.GetProButton; break;
			case Button.RestoreButton : m_TargetObject = MenuManager.Instance.RestoreButton; break;
			case Button.ExtraLife : m_TargetObject = ShopManager.Instance.ExtraLives.Main; break;
			case Button.ExtraBomb : m_TargetObject = ShopManager.Instance.ExtraBombs.Main; break;
			case Button.Leaderboard  : m_TargetObject = MenuManager.Instance.LeaderboardIcon; break;
			case Button.FT_Leaderboard : m_TargetObject = HUDManager.Instance.FtLeaderboard; break;
			case Button.PlayIcon : m_TargetObject = GooglePlayManager.Instance.PlayIcon; break;
			case Button.GoogleLb : m_TargetObject = GooglePlayManager.Instance.LeaderboardIcon; break;
			case Button.GoogleAchiev : m_TargetObject = GooglePlayManager.Instance.AchievementIcon; break;
		}

		m_StartScale = m_TargetObject.transform.localScale;
		// For a scale of (1,1,1), the object shrinks to (0.8,0.8,0.8).
		m_TargetScale = m_TargetObject.transform.localScale * 0.8f;
		m_Activated = true;
	}

	void Scale ()
	{
		// On the first frame for the pro button, the restore button is unparented so it does not
		// shrink with it. It is reparented once the animation ends.
		if (m_Timer == 0 && m_TargetObject == MenuManager.Instance.GetProButton)
			MenuManager.Instance.RestoreButton.transform.parent = null;
		
		if (m_Timer < 1)
		{
			// Each half lasts about 1/8 second. For example, a 0.02 s frame adds 0.16.
			m_Timer = Mathf.Min(1, m_Timer + Time.deltaTime * 8);
			m_TargetObject.transform.localScale = Vector3.Lerp(m_StartScale, m_TargetScale, m_Timer);
		}


		// A timer of exactly 1 would match neither phase, so it jumps to 1.1 and starts growing
		// back at once.
		if (m_Timer == 1)
			m_Timer = 1.1f;

		if (m_Timer > 1)
		{
			m_Timer = Mathf.Min(2, m_Timer + Time.deltaTime * 8);
			m_TargetObject.transform.localScale = Vector3.Lerp(m_TargetScale, m_StartScale, m_Timer - 1);
		}

		if (m_Timer == 2)
		{
			// Resetting the timer and flag lets the next Set call start a new animation.
			m_Timer = 0;
			m_Activated = false;

			if (m_TargetObject == MenuManager.Instance.GetProButton)
				MenuManager.Instance.RestoreButton.transform.parent = MenuManager.Instance.GetProButton.transform;
		}
	}
}
