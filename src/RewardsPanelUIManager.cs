using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Animates the end-of-match level, the XP bar and the score lines one after another.
/// </summary>
public class RewardsPanelUIManager : MonoBehaviour
{
    public Text xpLevelText;
    public Text XpGainedText;
    public Text positionText;
    public Text enemiesKilledText;
    public Text FlagText;
    public Text GoalText,totalScore,TotalXp;

    public Image[] XpLoading;

    public void UpodateUI(int perviousLevel,int newLevel)
    {
        Debug.Log("Level Updated :new level:" + newLevel + "previous level:" + perviousLevel); 
       
        // On a level-up, both bars fill from empty to full over two seconds. The level-up handler
        // runs only when the second bar finishes.
        if (perviousLevel < newLevel)
        {
           
            Debug.Log("Level Updated :new level:" + newLevel + "previous level:" + perviousLevel);
            xpLevelText.text = perviousLevel.ToString();
            DOTweenModuleUI.DOText(xpLevelText,newLevel.ToString(), 2f, false, ScrambleMode.Numerals).SetDelay(0.2f);
            XpLoading[0].fillAmount = 0;
            XpLoading[1].fillAmount = 0;
            DOTweenModuleUI.DOFillAmount(XpLoading[0], 1, 2);
            DOTweenModuleUI.DOFillAmount(XpLoading[1], 1, 2).OnComplete(() => { TelterelGamePlayUIManager.instance.SetUpdateTheLevel(); });
        }
        else
        {
            Debug.Log("Here in the else");
            xpLevelText.text = Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentXPLevel().ToString();
            // The fill is the progress divided by the level maximum. For example, 30 of 120 gives
            // 0.25.
            float Value = ((float)Singleton<GlobalGameManager>.Instance.gameStateController.currentXplevelProgress() /(float)Singleton<GlobalGameManager>.Instance.gameStateController.getXPLevelMax())  ;
            Debug.Log("Value :" + Value + "currentXpProgress :" + Singleton<GlobalGameManager>.Instance.gameStateController.currentXplevelProgress() + "XPLevel:" + Singleton<GlobalGameManager>.Instance.gameStateController.getXPLevelMax());
            DOTweenModuleUI.DOFillAmount(XpLoading[0], Value, 1);
            DOTweenModuleUI.DOFillAmount(XpLoading[1],Value, 1);
        }

        // Each line starts only after the previous one completes, so the order and the delays add
        // up to a fixed reveal sequence.
        DOTweenModuleUI.DOText(TotalXp, TelterelScoreManager.instance.endGameXP.totalScore.ToString(),0.5f, false, ScrambleMode.Numerals).SetDelay(0.5f).OnComplete(() => {
            DOTweenModuleUI.DOText(FlagText, TelterelScoreManager.instance.endGameXP.flagCaptured.ToString(), 0.5f, false, ScrambleMode.Numerals).SetDelay(0.2f).OnComplete(() =>{
                DOTweenModuleUI.DOText(enemiesKilledText, TelterelScoreManager.instance.endGameScore.killsScore.ToString(), 0.5f, false, ScrambleMode.Numerals).SetDelay(0.2f).OnComplete(() => {
                    DOTweenModuleUI.DOText(GoalText, TelterelScoreManager.instance.endGameScore.goalScored.ToString(), 0.5f, false, ScrambleMode.Numerals).SetDelay(0.2f).OnComplete(() => {
                        DOTweenModuleUI.DOText(positionText, TelterelScoreManager.instance.endGameScore.positionScore.ToString(), 0.5f, false, ScrambleMode.Numerals).SetDelay(0.5f).OnComplete(() => {
                        DOTweenModuleUI.DOText(totalScore, TelterelScoreManager.instance.endGameScore.totalScore.ToString(), 0.5f, false, ScrambleMode.Numerals);
                        });
                    });
                });
            });
            
        });
    }

    /// <summary>
    /// This uses the same reveal sequence, but the bars are set at once instead of tweened.
    /// </summary>
    private void OnvcEnable()
    {
        xpLevelText.text = Singleton<GlobalGameManager>.Instance.gameStateController.getCurrentXPLevel().ToString();
        float Value = (float)Singleton<GlobalGameManager>.Instance.gameStateController.currentXplevelProgress() / (float)Singleton<GlobalGameManager>.Instance.gameStateController.getXPLevelMax();
        Debug.Log("Value :" + Value + "currentXpProgress :" + Singleton<GlobalGameManager>.Instance.gameStateController.currentXplevelProgress() + "XPLevel:" + Singleton<GlobalGameManager>.Instance.gameStateController.getXPLevelMax());
        XpLoading[0].fillAmount = Value;
        XpLoading[1].fillAmount = Value;

        DOTweenModuleUI.DOText(TotalXp, TelterelScoreManager.instance.endGameXP.totalScore.ToString(), 0.5f, false, ScrambleMode.Numerals).SetDelay(0.5f).OnComplete(() => {
            DOTweenModuleUI.DOText(FlagText, TelterelScoreManager.instance.endGameXP.flagCaptured.ToString(), 0.5f, false, ScrambleMode.Numerals).SetDelay(0.2f).OnComplete(() => {
                DOTweenModuleUI.DOText(enemiesKilledText, TelterelScoreManager.instance.endGameScore.killsScore.ToString(), 0.5f, false, ScrambleMode.Numerals).SetDelay(0.2f).OnComplete(() => {
                    DOTweenModuleUI.DOText(GoalText, TelterelScoreManager.instance.endGameScore.goalScored.ToString(), 0.5f, false, ScrambleMode.Numerals).SetDelay(0.2f).OnComplete(() => {
                        DOTweenModuleUI.DOText(positionText, TelterelScoreManager.instance.endGameScore.positionScore.ToString(), 0.5f, false, ScrambleMode.Numerals).SetDelay(0.5f).OnComplete(() => {
                            DOTweenModuleUI.DOText(totalScore, TelterelScoreManager.instance.endGameScore.totalScore.ToString(), 0.5f, false, ScrambleMode.Numerals);
                        });
                    });
                });
            });

        });
     }
}
