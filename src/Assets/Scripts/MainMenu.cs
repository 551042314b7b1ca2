/*
 * Runs the main menu: on Awake it initializes Unity Ads and shows an ad once one is ready, and its
 * buttons load scene 1 or toggle the info panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using UnityEngine.UI;
public class MainMenu : MonoBehaviour
{
    public GameObject infoPanel;
    public GameObject loading;
    void Awake()
    {
        Advertisement.Initialize("YOUR_GAME_ID");
        StartCoroutine(ShowAdWhenReady());
    }

    IEnumerator ShowAdWhenReady()
    {
        // Polls once per frame until an ad is ready.
        while (!Advertisement.IsReady())
            yield return null;

        Advertisement.Show("adMobUnrewarded");
    }
    public void ButtonStart()
    {
        loading.SetActive(true);
        SceneManager.LoadScene(1);
    }
    public void infoPanelSwitch()
    {
        infoPanel.SetActive(!infoPanel.activeInHierarchy);
    }
}
