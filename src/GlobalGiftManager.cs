/*
 * Shows a gift popup in stages. initGiftSystemAndGiveGift opens the canvas and grows the gift
 * image, and the tween's completion reveals the claim and close buttons. Claiming shows the chosen
 * gift panel, grants its reward and runs a three-second countdown. cleanupCanvas then hides
 * everything, plays a rewarded ad if the gift was claimed, and passes the claimed flag to the
 * caller's callback.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GlobalGiftManager : Singleton<GlobalGiftManager>
{
	public Text timerText;
	public Image giftImage;
	public GameObject canvas;
	public GameObject[] giftPanels;
	public GameObject giftClaimText;
	public GameObject giftClaimButton;
	public GameObject closeButton;
	public GameObject timerPanel;

	/// <summary>
	/// Countdown in seconds; Update lowers it only while startTimer is set, and showClaimedGift
	/// sets it back to 3 each time.
	/// </summary>
	private float timerValue = 3f;
	private int currentGiftIndex;
	private bool startTimer = false;
	private bool isClaimed = false;
	private System.Action<bool> onGiftFinished;

	protected override void OnEnableCallback()
	{

	}

	protected override void OnApplicationQuitCallback()
	{

	}

	// Use this for initialization
	void Start()
	{
		ConsoliAds.Instance.LoadRewarded(5);
	}

	// Update is called once per frame
	void Update()
	{
		if (startTimer) {
			// The clamp stops the label from showing a negative value on the last frame. "F0"
			// rounds, so 0.4 s left shows "0s".
			timerText.text = Mathf.Clamp(timerValue, 0f, 6f).ToString("F0") + "s";
			timerValue -= Time.deltaTime;
			
			if (timerValue <= 0f)
            {
				startTimer = false;
				cleanupCanvas();
            }
		}
	}

	private void cleanupCanvas()
    {
		timerPanel.SetActive(false);
		startTimer = false;
		timerText.text = "-";
		giftImage.gameObject.SetActive(false);
		// currentGiftIndex still holds the gift chosen in initGiftSystemAndGiveGift, which is the
		// panel shown by showClaimedGift.
		giftPanels[currentGiftIndex].SetActive(false);
		canvas.SetActive(false);
		giftClaimText.SetActive(false);
		giftClaimButton.SetActive(false);
		closeButton.SetActive(false);
		timerPanel.SetActive(false);
		if (isClaimed)
        {
			ConsoliAds.Instance.ShowRewardedVideo(5);
			ConsoliAds.Instance.LoadRewarded(5);

		}
		// The callback runs after the ad call, with true only for a claimed gift. Both fields are
		// reset below, so a later gift cannot reuse this callback.
		if (onGiftFinished != null)
		{
			onGiftFinished(isClaimed);
		}

		//resetting stuff
		isClaimed = false;
		onGiftFinished = null;
	}

	public void initGiftSystemAndGiveGift(int giftIndex = 0,bool randomGift = false, System.Action<bool> onFinished = null)
    {
		onGiftFinished = onFinished;
		canvas.SetActive(true);
		int giftToInit = giftIndex;

		if (randomGift)
        {
			// The int overload excludes the upper bound, so with three panels the pick is 0, 1 or
			// 2.
			giftToInit = UnityEngine.Random.Range(0, giftPanels.Length);
        }

		currentGiftIndex = giftToInit;

		playGiftGrowTween();

		if (!randomGift)
        {
			LanletraAnalyticsManager.reportGeneralEvent("T_RW_LS_Winnings");
		}
    }

	private void playGiftGrowTween()
    {
		giftImage.gameObject.SetActive(true);
		// The image starts almost invisible so the one-second tween to 1.5 reads as growing from
		// nothing.
		giftImage.rectTransform.localScale = Vector3.one * 0.001f;

		giftImage.rectTransform.DOScale(1.5f, 1f).OnComplete(Handle_OnComplete);

	}

	private void Handle_OnComplete()
    {
		giftImage.gameObject.SetActive(false);
		giftClaimText.SetActive(true);
		giftClaimButton.SetActive(true);
		closeButton.SetActive(true);
	}

	private void showClaimedGift()
    {
		giftClaimText.SetActive(false);
		giftClaimButton.SetActive(false);
		closeButton.SetActive(false);
		timerPanel.SetActive(true);
		giftPanels[currentGiftIndex].SetActive(true);
		giveAppropriateReward();
		startTimer = true;
		timerValue = 3f;
	}
	public void claimButtonPressed()
    {
		isClaimed = true;
		showClaimedGift();
    }

	public void closeButtonPressed()
    {
		isClaimed = false;
		cleanupCanvas();
	}

	private void giveAppropriateReward()
    {
        // An index other than 0, 1 or 2 grants nothing, though its panel is still shown.
        switch (currentGiftIndex)
        {
			case 0:
				Singleton<GlobalGameManager>.Instance.gameStateController.addToCurrentLives(2);
				break;
			case 1:
				Singleton<GlobalGameManager>.Instance.gameStateController.addToNitro(200);
				break;
			case 2:
				Singleton<GlobalGameManager>.Instance.gameStateController.addToCoins(500);
				break;
        }
    }
}
