using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dialog offering a rewarded video for something locked. The scene wires its confirm button to
/// OnBtnConfirm and its close button to OnBtnClose.
/// </summary>
public class DialogHolder : MonoBehaviour
{
    public Image image;

    private RewardDelegate onReward;

    /// <summary>
    /// Opens the dialog; callback runs only once the rewarded video has been watched.
    /// </summary>
    public void Show(RewardDelegate callback)
    {
        onReward = callback;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// The callback goes to AdsManager as the one-shot success delegate, so a failed or skipped
    /// video unlocks nothing.
    /// </summary>
    public void OnBtnConfirm()
    {
        if (AdsManager.Instance)
            AdsManager.Instance.ShowAdsReward(onReward);
        onReward = null;
        OnBtnClose();
    }

    public void OnBtnClose()
    {
        gameObject.SetActive(false);
    }
}
