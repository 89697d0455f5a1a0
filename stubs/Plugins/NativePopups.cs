// Stand-in for the native popups plug-in (device dialogs, rate popup, preloader): a started dialog
// is logged and waits; the host or a test answers it with MNPopup.Answer(result), which reaches its
// OnComplete.
using System;
using UnityEngine;

public enum MNDialogResult { RATED, REMIND, DECLINED, YES, NO }

// The plug-in's preview script; scripts that wrap its dialogs derive from it.
public class MNFeaturePreview : MonoBehaviour { }

// A native dialog. Start shows it and makes it the pending one until Answer completes it.
public abstract class MNPopup
{
    // The dialog shown and not yet answered, or null.
    public static MNPopup Pending;

    public string Title, Message;

    protected MNPopup(string title, string message) { Title = title; Message = message; }

    public void Start()
    {
        Debug.Log("Dialog: " + Title + " " + Message);
        Pending = this;
    }

    // Host/test call: completes the pending dialog with that result. Returns false when none waits.
    public static bool Answer(MNDialogResult result)
    {
        MNPopup popup = Pending;
        if (popup == null)
        {
            return false;
        }
        Pending = null;
        Debug.Log("Dialog answer: " + result);
        popup.Complete(result);
        return true;
    }

    protected abstract void Complete(MNDialogResult result);
}

public class MobileNativeRateUs : MNPopup
{
    public string AppleId;
    public string AndroidAppUrl;
    public Action<MNDialogResult> OnComplete;

    public MobileNativeRateUs(string title, string message) : base(title, message) { }

    public void SetAppleId(string appleId) { AppleId = appleId; }
    public void SetAndroidAppUrl(string url) { AndroidAppUrl = url; }

    // A rating opens the store page of the platform.
    protected override void Complete(MNDialogResult result)
    {
        if (result == MNDialogResult.RATED)
        {
            Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer ? "https://apps.apple.com/app/id" + AppleId : AndroidAppUrl);
        }
        OnComplete?.Invoke(result);
    }
}

public class MobileNativeDialog : MNPopup
{
    public Action<MNDialogResult> OnComplete;

    public MobileNativeDialog(string title, string message) : base(title, message) { }
    protected override void Complete(MNDialogResult result) { OnComplete?.Invoke(result); }
}

public class MobileNativeMessage : MNPopup
{
    public Action OnComplete;

    public MobileNativeMessage(string title, string message) : base(title, message) { }
    protected override void Complete(MNDialogResult result) { OnComplete?.Invoke(); }
}

// The native preloader (a busy indicator).
public static class MNP
{
    public static bool PreloaderShowing;

    public static void ShowPreloader(string title, string message)
    {
        Debug.Log("Preloader: " + title + " " + message);
        PreloaderShowing = true;
    }

    public static void HidePreloader() { PreloaderShowing = false; }
}
