/*
 * Hides itself at start and, when called, opens a fixed store page URL.
 */
using UnityEngine;

public class Androidourgames : MonoBehaviour
{
    void Start()
    {
        gameObject.SetActive(false);
    }

    public void OurGames()
    {
        Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
    }
}
