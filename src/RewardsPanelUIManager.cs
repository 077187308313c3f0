/*
 * Fills the end-of-match rewards panel. The level label and both XP bars either animate through a
 * level-up or fill to the current level's progress. The score labels then scramble in one after
 * another through chained tween callbacks, in the order total XP, flags, kills, goals, position
 * and total score. The first two values come from the score manager's end-game XP record and the
 * rest from its end-game score record.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RewardsPanelUIManager : MonoBehaviour
{
    public Text xpLevelText;
    public Text XpGainedText;
    public Text positionText;
    public Text enemiesKilledText;
    public Text FlagText;
    public Text GoalText,totalScore,TotalXp;

    public Image[] XpLoading;

    public void UpodateUI(int previousLevel,int newLevel)
    {
        Debug.Log("Level Updated :new level:" + newLevel + "previous level:" + previousLevel); 
       
        // On a level-up both bars fill from empty to full over two seconds while the label
        // scrambles from the old level to the new one. The gameplay UI manager is told to apply
        // the level only when the second bar's tween completes.
        if (previousLevel < newLevel)
        {
           
            Debug.Log("Level Updated :new level:" + newLevel + "previous level:" + previousLevel);
            xpLevelText.text = previousLevel.ToString();
            xpLevelText.DOText(newLevel.ToString(), 2f, false, ScrambleMode.Numerals).SetDelay(0.2f);
            XpLoading[0].fillAmount = 0;
            XpLoading[1].fillAmount = 0;
            XpLoading[0].DOFillAmount(1, 2);
            XpLoading[1].DOFillAmount(1, 2).OnComplete(() => { TelterelGamePlayUIManager.instance.SetUpdateTheLevel(); });
        }
        else
        {
            Debug.Log("Here in the else");
            xpLevelText.text = Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentXPLevel().ToString();
            // The cast makes the division fractional, so progress 30 against a maximum of 120
            // gives 0.25. A maximum of 0 yields infinity or NaN rather than throwing.
            float xpFill = (float)Singleton<GlobalGameManager>.Instance.gameStateController.currentXplevelProgress() / Singleton<GlobalGameManager>.Instance.gameStateController.getXPLevelMax();
            Debug.Log("Value :" + xpFill + "currentXpProgress :" + Singleton<GlobalGameManager>.Instance.gameStateController.currentXplevelProgress() + "XPLevel:" + Singleton<GlobalGameManager>.Instance.gameStateController.getXPLevelMax());
            // Without a level-up the bars tween over one second from whatever fill they already
            // hold, not from empty.
            XpLoading[0].DOFillAmount(xpFill, 1);
            XpLoading[1].DOFillAmount(xpFill, 1);
        }

        // Each OnComplete starts the next label. With these delays and durations the chain ends
        // about 4.6 s after the call: 1.0 for total XP, 0.7 each for flags, kills and goals, 1.0
        // for position and 0.5 for the total.
        TotalXp.DOText(TelterelScoreManager.instance.endGameXP.totalScore.ToString(),0.5f, false, ScrambleMode.Numerals).SetDelay(0.5f).OnComplete(() => {
            FlagText.DOText(TelterelScoreManager.instance.endGameXP.flagCaptured.ToString(), 0.5f, false, ScrambleMode.Numerals).SetDelay(0.2f).OnComplete(() =>{
                enemiesKilledText.DOText(TelterelScoreManager.instance.endGameScore.killsScore.ToString(), 0.5f, false, ScrambleMode.Numerals).SetDelay(0.2f).OnComplete(() => {
                    GoalText.DOText(TelterelScoreManager.instance.endGameScore.goalScored.ToString(), 0.5f, false, ScrambleMode.Numerals).SetDelay(0.2f).OnComplete(() => {
                        positionText.DOText(TelterelScoreManager.instance.endGameScore.positionScore.ToString(), 0.5f, false, ScrambleMode.Numerals).SetDelay(0.5f).OnComplete(() => {
                        totalScore.DOText(TelterelScoreManager.instance.endGameScore.totalScore.ToString(), 0.5f, false, ScrambleMode.Numerals);
                        });
                    });
                });
            });
            
        });
    }

    /// <summary>
    /// Sets the bars straight to the current progress with no level-up branch, then runs the same
    /// label chain as UpodateUI.
    /// </summary>
    private void OnvcEnable()
    {
        xpLevelText.text = Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentXPLevel().ToString();
        float xpFill = (float)Singleton<GlobalGameManager>.Instance.gameStateController.currentXplevelProgress() / Singleton<GlobalGameManager>.Instance.gameStateController.getXPLevelMax();
        Debug.Log("Value :" + xpFill + "currentXpProgress :" + Singleton<GlobalGameManager>.Instance.gameStateController.currentXplevelProgress() + "XPLevel:" + Singleton<GlobalGameManager>.Instance.gameStateController.getXPLevelMax());
        // Assigning fillAmount directly shows the final value at once instead of tweening to it.
        XpLoading[0].fillAmount = xpFill;
        XpLoading[1].fillAmount = xpFill;

        TotalXp.DOText(TelterelScoreManager.instance.endGameXP.totalScore.ToString(), 0.5f, false, ScrambleMode.Numerals).SetDelay(0.5f).OnComplete(() => {
            FlagText.DOText(TelterelScoreManager.instance.endGameXP.flagCaptured.ToString(), 0.5f, false, ScrambleMode.Numerals).SetDelay(0.2f).OnComplete(() => {
                enemiesKilledText.DOText(TelterelScoreManager.instance.endGameScore.killsScore.ToString(), 0.5f, false, ScrambleMode.Numerals).SetDelay(0.2f).OnComplete(() => {
                    GoalText.DOText(TelterelScoreManager.instance.endGameScore.goalScored.ToString(), 0.5f, false, ScrambleMode.Numerals).SetDelay(0.2f).OnComplete(() => {
                        positionText.DOText(TelterelScoreManager.instance.endGameScore.positionScore.ToString(), 0.5f, false, ScrambleMode.Numerals).SetDelay(0.5f).OnComplete(() => {
                            totalScore.DOText(TelterelScoreManager.instance.endGameScore.totalScore.ToString(), 0.5f, false, ScrambleMode.Numerals);
                        });
                    });
                });
            });

        });
     }
}
