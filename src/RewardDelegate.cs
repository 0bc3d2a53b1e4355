/// <summary>
/// Handler of AdsManager's reward events and of the one-shot success delegate of ShowAdsReward.
/// </summary>
public delegate void RewardDelegate();
