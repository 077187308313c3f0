/*
 * A level card in the arena selection panel. Its two buttons pass levelKey to the panel's
 * video-unlock handler or play handler. DoAnimation staggers the entrance tween by level number,
 * sets the title and shows the button that fits the lock state.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class ArenaSelectionUICell : MonoBehaviour {

	public string levelKey = "0_0";
	public GameObject videoUnlockBtn,playNowBtn;
	public Image levelImage;
	public Text titleText;
	public DOTweenAnimation tweenAnimation;
	void Start () {

		videoUnlockBtn.GetComponent<Button>().onClick.AddListener(videoButtonPressed);
		playNowBtn.GetComponent<Button>().onClick.AddListener(playButtonPressed);
	}

    public void onTweenStarted()
    {
        SoundManager.Instance.playSfx(Sfx.speedBrake);
    }
	public void DoAnimation()
	{
		// The delay must be set before DOPlay. Level 3 starts 3 / 6 = 0.5 s after level 0, so the
		// cards enter one after another.
		tweenAnimation.delay = GlobalGameManager.Instance.levelFactory.getLevelNumberFromKey(levelKey)/6.0f;
		titleText.text= GlobalGameManager.Instance.levelFactory.getLevelControllerByKey(levelKey).getLevelName();
		tweenAnimation.DOPlay();
		resetStatus();
	}

	void videoButtonPressed()
	{
		MainMenuUIHandler.instance.arenaSelectionPanel.doubleVideoButtonPressed(levelKey);
	}

	void playButtonPressed()
	{
		MainMenuUIHandler.instance.arenaSelectionPanel.arenaPlayNowBtnClicked(levelKey);
	}

	void OnDisable()
	{
		// Rewinding on disable lets DoAnimation replay the tween from the start next time.
		tweenAnimation.DORewind(false);
	}


	public void resetStatus()
	{
		// Exactly one button is active: the video unlock button while the level is locked, the
		// play button once it is unlocked.
		if(!GlobalGameManager.Instance.levelFactory.getLevelControllerByKey(levelKey).getIfUnlocked())
		{
			videoUnlockBtn.SetActive(true);
			playNowBtn.SetActive(false);
		}else{
			videoUnlockBtn.SetActive(false);
			playNowBtn.SetActive(true);
		}
	}
}
