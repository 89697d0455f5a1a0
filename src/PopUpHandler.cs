/*
 * Opens native rate, yes/no and message dialogs and a preloader, and handles their results in
 * private callbacks. A rated result marks the review as done and grants one bought life. It also
 * raises the stored permanent lives by one and adds a permanent life to every stage up to the
 * highest one the high score reaches. A yes on the exit dialog quits the app. The preloader hides
 * itself after three seconds.
 */
using UnityEngine;

/// <summary>
/// Wraps native dialogs: rate, pro, exit and message dialogs, and a preloader.
/// </summary>
public class PopUpHandler : MNFeaturePreview {
	
	public  string appleId 	  = string.Empty;	

	public  string apdroidAppUrl = "https://play.google.com/store/apps/details?id=com.Soltatec.TigerBall";
	
	void Awake () 
	{
	}

	public void SetupRatePopUp(string title, string message)
	{
		MobileNativeRateUs popup =  new MobileNativeRateUs(title, message);
		// Both store targets and the callback are set before Start, so the result reaches
		// OnRatePopUpClose.
		popup.SetAppleId(appleId);
		popup.SetAndroidAppUrl(apdroidAppUrl);
		popup.OnComplete += OnRatePopUpClose;
		popup.Start();
	}
    
    public void SetupProDialogue(string title, string message)
    {
        MobileNativeDialog dialog = new MobileNativeDialog(title, message);
        dialog.OnComplete += OnProDialogClose;
        dialog.Start();
    }

    public void SetupExitDialogue(string title, string message)
    {
        MobileNativeDialog dialog = new MobileNativeDialog(title, message);
        dialog.OnComplete += OnExitDialogClose;
        dialog.Start();
    }

	public void SetupMessage(string title, string message)
	{
		MobileNativeMessage msg =  new MobileNativeMessage(title, message);
		msg.OnComplete += OnMessageClose;
		msg.Start();
	}

	public void SetupPreloader(string title, string message)
	{
		MNP.ShowPreloader (title, message);
		// Invoke finds OnPreloaderTimeOut by name, so renaming that method silently stops the
		// timeout. HidePreloader does not cancel this Invoke, so the hide call runs again when the
		// timer fires.
		Invoke("OnPreloaderTimeOut", 3);
	}
    
    public void HidePreloader()
    {
        MNP.HidePreloader();
    }

	void OnPreloaderTimeOut() 
	{
		MNP.HidePreloader();
	}

	void OnRatePopUpClose(MNDialogResult result)
	{
        switch (result)
        {
            case MNDialogResult.RATED:
                {
                    //User Has rated from the rate dialog
                    Account.Instance.SetReviewTrue();
                    ShopManager.Instance.BoughtLives += 1;

                    // The loop keeps the last matching index. For example, start scores 0, 50 and
                    // 150 with a high score of 120 give 1. If no StartScore is reached, this stays
                    // 0, so stage 0 still gets the life.
                    int highestStage = 0;
                    for (int i = 0; i < StageManager.Instance.Stage.Length; i++)
                    {
                        if (Account.Instance.Highscore >= StageManager.Instance.Stage[i].StartScore)
                        {
                            //set stage to highest stage you can play
                            highestStage = i;
                        }
                    }

                    PlayerPrefs.SetInt("PERMANENT_LIVES", Account.Instance.PermanentLives() + 1);

                    //for every reached stage inlude the permanent life
                    for (int i = 0; i <= highestStage; i++)
                    {
                        // This runs highestStage + 1 times, covering stages 0 through
                        // highestStage. With highestStage 1, stages 0 and 1 each get one.
                        Account.Instance.AddPermanentsAtStage(i, 1, 0);
                    }

                    MenuManager.Instance.ShowReviewButton(false);
                }
                break;
            // REMIND and DECLINED change nothing, so the review button stays visible.
            case MNDialogResult.REMIND:
                {
                }
                break;
            case MNDialogResult.DECLINED:
                {
                }
                break;
        }
		
	}

    void OnProDialogClose(MNDialogResult result)
    {
        //parsing result
        switch (result)
        {
            case MNDialogResult.YES:
                break;
            case MNDialogResult.NO:
                break;
        }

    }

    void OnExitDialogClose(MNDialogResult result)
    {
        //parsing result
        switch (result)
        {
            case MNDialogResult.YES:
                // Application.Quit has no effect in the editor, only in a built player.
                Application.Quit();
                break;
            case MNDialogResult.NO:
                break;
        }

    }

	void OnMessageClose()
	{
	}


}
