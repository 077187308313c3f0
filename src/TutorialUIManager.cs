/*
 * Plays a two-clip tutorial with timed tip captions, then loads the gameplay scene. panelEnabled
 * hides the HUD and stats panel and starts two coroutines at once. One plays the first clip after
 * 1.5 s and shows a tip at 3 s. The other waits until the first clip should have ended, then plays
 * the second clip and steps through three more tips. The skip button jumps straight to loading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class TutorialUIManager : MonoBehaviour,IUIPanelInterface
{

    public VideoPlayer player;
    public GameObject tutorialPanel;
    public GameObject skipButton;

    public GameObject tipsPanel;
    public Text tipsText;

    public VideoClip firstClip;
    public VideoClip secondClip;
    IEnumerator startFirstVideo()
    {
        yield return new WaitForSeconds(1.5f);
        player.clip = firstClip;
        player.Play();
        yield return new WaitForSeconds(1.5f);
        StartCoroutine(showTipsPanel("The Objective Of The Game Is To Capture Flags."));
        
    }

    IEnumerator showTipsPanel(string textToWrite)
    {
        tipsPanel.SetActive(true);
        // Types the text over 1.5 s and keeps it up until 3 s have passed. It then hides and
        // clears it so the next tip types from empty.
        tipsText.DOText(textToWrite, 1.5f);
        yield return new WaitForSeconds(3.0f);
        tipsPanel.SetActive(false);
        tipsText.text = string.Empty;
    }

    IEnumerator startSecondVideo()
    {
        // This coroutine starts in parallel with startFirstVideo, so this Stop runs before the
        // first clip begins.
        player.Stop();
        // The wait counts from panel enable, not from when the first clip began. A 10 s clip
        // starts at 1.5 s and ends at 11.5 s, and the second clip starts at 12 s.
        yield return new WaitForSeconds((float)firstClip.length + 2.0f);
        skipButton.GetComponent<DOTweenAnimation>().DOPlay();
        player.clip = secondClip;
        player.Play();
        StartCoroutine(showTipsPanel("Destroy Enemies With Your Laser Trails."));
        yield return new WaitForSeconds(8.0f);
        StartCoroutine(showTipsPanel("Score The Flag in The Goal! \n Hurray you scored !"));
        yield return new WaitForSeconds(4.0f);
        StartCoroutine(showTipsPanel("Tutorial Finished.\n Enjoy The Game :)"));
        yield return new WaitForSeconds(3.0f);
        // Tips appear 0, 8 and 12 s after the second clip starts, so loading begins at 15 s, once
        // the last tip's 3 s are over.
        startLoadingProcess();
    }

    void startLoadingProcess()
    {
        Singleton<PermenentUIPanelHandler>.Instance.enableLoadingScreen();
        Singleton<PermenentUIPanelHandler>.Instance.carStatsPanel.gameObject.SetActive(false);
        // Both the finished tutorial and the skip button end here.
        SceneManager.LoadScene("GamePlay_Telterel_New 2");
    }

    public void skipButtonPressed()
    {
        startLoadingProcess();
    }
    public void panelEnabled()
    {
        Singleton<PermenentUIPanelHandler>.Instance.hud.gameObject.SetActive(false);
        Singleton<PermenentUIPanelHandler>.Instance.carStatsPanel.gameObject.SetActive(false);
        StartCoroutine(startFirstVideo());
        StartCoroutine(startSecondVideo());

    }
}
