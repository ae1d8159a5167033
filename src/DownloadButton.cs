/*
 * Animates a download state on a button without moving any data. DownloadStart hides the button
 * and shows a partial fill; DownloadDone, run as a coroutine, fills the bar, clears it and shows
 * the done button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DownloadButton : MonoBehaviour
{

    [SerializeField] Image progreesImage;
    [SerializeField] GameObject downloadButton;
    [SerializeField] GameObject doneButton;

    public bool isDownloaded = false;

    public void DownloadStart()
    {

        downloadButton.SetActive(false);
        // A random start between 10% and 40% makes the progress look partly made.
        progreesImage.fillAmount = Random.Range(0.1f, 0.4f);
    }

    /// <summary>
    /// Must be started with StartCoroutine; the two half-second waits keep the full bar visible
    /// before it resets.
    /// </summary>
    public IEnumerator DownloadDone()
    {
        yield return new WaitForSeconds(0.5f);
        progreesImage.fillAmount = 1;
        yield return new WaitForSeconds(0.5f);
        progreesImage.fillAmount = 0;
        doneButton.SetActive(true);
        isDownloaded = true;
    }

    public void SetDownloaded()
    {
        downloadButton.SetActive(false);
        doneButton.SetActive(true);
        isDownloaded = true;
    }

    public void SetUnDownloaded()
    {
        downloadButton.SetActive(true);
        doneButton.SetActive(false);
        isDownloaded = false;
    }
}
