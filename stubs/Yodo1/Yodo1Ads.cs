// Plain stand-in for the Yodo1 ads SDK (Yodo1U3dAds, Yodo1U3dSDK, Yodo1U3dConstants), written from the game's callers.
// No ad network here: the SDK starts, never has a video ready, and shows none.
public static class Yodo1U3dAds
{
    public static void InitializeSdk() { }
    public static bool VideoIsReady() { return false; }
    public static void ShowVideo() { }
}

public static class Yodo1U3dSDK
{
    public delegate void RewardVideoDelegate(Yodo1U3dConstants.AdEvent adEvent, string error);
    static RewardVideoDelegate rewardVideoDelegate;

    /// Keeps the delegate that would hear the reward video's events; with no video, none are sent.
    public static void setRewardVideoDelegate(RewardVideoDelegate action) { rewardVideoDelegate = action; }
}

public static class Yodo1U3dConstants
{
    public enum AdEvent { AdEventClick, AdEventClose, AdEventShowSuccess, AdEventShowFail, AdEventFinish }
}
