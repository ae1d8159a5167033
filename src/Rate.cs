/*
 * Runs a rate prompt whose answer persists in PlayerPrefs under RateUs: 0 means unanswered, 1
 * rated, and 2 never ask.
 */
using UnityEngine;
using TimeManagerEngine;

public class Rate : MonoBehaviour
{
    public static int RateUs
    {
        get { return PlayerPrefs.GetInt("RateUs", 0); }
        set { PlayerPrefs.SetInt("RateUs", value); }
    }

    void Start()
    {
        // Hides unless the current level is 16 or more and no answer is stored; for example, level
        // 15 gives 5 < 6, so the prompt is hidden.
        if (Player.I.CurrentLevel - 10 < 6 || RateUs != 0)
        {
            Cancel();
        }
    }

    public void ShowRateUs()
    {
        gameObject.SetActive(true);
    }

    public void Estimate()
    {
        RateUs = 1;
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
        Cancel();
    }

    public void NeverAsk()
    {
        RateUs = 2;
        Cancel();
    }

    public void Cancel()
    {
        gameObject.SetActive(false);
    }
}
