/*
 * Drives the mission-selection panel: panelEnabled hides the start-mission dialog and has
 * SectionPopup rebuild its level grid, section icons are built from the section factory and tween
 * when one is tapped, and the start button hands the chosen level to the game state controller
 * before loading gameplay. Selection state is shared with SectionPopup and SmallLevelCellUI: they
 * write selectedSection and the popup's isValidSelected, isOverRided and
 * overRidedLevelModelController, which startMissionButtonPressed reads. The dialog opens and
 * closes through coroutines that wait half a second for a fill tween, while ClosePanelInstant
 * reaches the closed state at once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class SectionPanelHandler : MonoBehaviour, IUIPanelInterface
{

	public List<SectionIcon> allIcons = new List<SectionIcon>();
	public ScrollRect scrollView;
	public GameObject sectionIconPrefab;
	public SectionPopup sectionPopup;
	/// <summary>
	/// Written by SectionPopup.makeCellsForLevels for the default level and by
	/// SmallLevelCellUI.OnThumbnailClick for any tapped level; startMissionButtonPressed starts it
	/// on the non-overridden path.
	/// </summary>
	public LevelModelController selectedSection;

	public GameObject StartMissionDialogItem, StartMissionDialogBG;
	public GameObject TutorialItem, NotTutorialItem;

	public Text FlagText;
	public Text EnemyText;


	//Dialog Specific
	public Image PlayerImage;
	public Image EnemyImage;
	public Text EnemyNameText;
	public Text HeadingText;


	public GameObject[] SectionPanelItems;

	/// <summary>
	/// The dialog is closed instantly rather than through the half-second tween, then initPopup
	/// resets the selection flags and rebinds the cells, so each showing starts from a closed
	/// dialog and a fresh default selection.
	/// </summary>
	public void panelEnabled()
	{
        PermenentUIPanelHandler.Instance.carStatsPanel.gameObject.SetActive(false);
        PermenentUIPanelHandler.Instance.hud.showHudPanel(true);
		sectionPopup.StartMissionImage.gameObject.SetActive(true);

		ClosePanelInstant();
		sectionPopup.initPopup();
		foreach (GameObject t in SectionPanelItems)
		{
			t.SetActive(true);
		}
	}


	void clearIcons()
	{
		foreach (RectTransform child in scrollView.content.gameObject.GetComponentsOnlyInChildren<RectTransform>())
		{
			// The content object itself is skipped so only its child icons are destroyed; allIcons
			// is then cleared so it holds no destroyed icons.
			if (child.gameObject != scrollView.content.gameObject)
			{
				Destroy(child.gameObject);
			}
		}
		allIcons.Clear();
	}

	/// <summary>
	/// One icon is made per section, in the enumeration order of the factory's dictionary; each tap
	/// is reported through SectionIcon_ButtonCallback.
	/// </summary>
	public void makeAndPopulateLevelIcons()
	{
		clearIcons();
		SoundManager.Instance.playSfx(Sfx.speedBrake);
		foreach (SectionModelController sectionController in GlobalGameManager.Instance.sectionFactory.allLevelModelControllers.Values)
		{
			GameObject newIcon = Instantiate(sectionIconPrefab, scrollView.content);
			SectionIcon icon = newIcon.GetComponent<SectionIcon>();
			icon.SetController(sectionController);
			icon.RefreshIcon();
			allIcons.Add(icon);
			icon.buttonCallback += SectionIcon_ButtonCallback;
		}
	}
	/// <summary>
	/// Unlocks every section and each of its levels in the model, then refreshes existing icons and
	/// every SmallLevelCellUI in the scene; each cell's SetLevelUnlock may also make that cell the
	/// popup's selection if none is valid yet.
	/// </summary>
	public void UnlockAllLevels()
	{
		foreach (SectionModelController sectionController in GlobalGameManager.Instance.sectionFactory.allLevelModelControllers.Values)
		{
			sectionController.unlockThisLevel();
			foreach (LevelModelController levelController in GlobalGameManager.Instance.levelFactory.getAllLevelsForSection(sectionController.getKey()))
			{
				levelController.unlockThisLevel();
			}
			
		}
		foreach (SectionIcon icon in allIcons)
		{
			icon.PreRefresh();
		}
		SmallLevelCellUI[] allCells = GameObject.FindObjectsOfType<SmallLevelCellUI>();
		foreach (SmallLevelCellUI cell in allCells)
		{
			cell.SetLevelUnlock();
		}
	}

	public void OnAllLevelInappButtonClick()
	{
		IAPPlugin.BuyProduct(IAPPlugin.instance.skuListAndroid[5]);
		LanletraAnalyticsManager.reportGeneralEvent("T_AU_All");
	}


	/// <summary>
	/// isPastSelected flips when the loop reaches the tapped icon, so icons before it get
	/// DoTweenOut(false) and icons after it DoTweenOut(true). Example: with three icons and the
	/// second tapped, they receive false, the position tween, then true. The analytics number is
	/// the parsed section number plus one, so "0" reports 1.
	/// </summary>
	void SectionIcon_ButtonCallback(SectionIcon tappedIcon)
	{
		LanletraAnalyticsManager.reportGeneralEvent("T_AS_" + (int.Parse(GlobalGameManager.Instance.sectionFactory.getLevelControllerByKey(tappedIcon.controller.getKey()).getSectionNumber()) + 1));
		bool isPastSelected = false;
		SoundManager.Instance.playSfx(Sfx.speedBrake);
		foreach (SectionIcon currLevel in allIcons)
		{
			if (currLevel != tappedIcon)
			{
				currLevel.DoTweenOut(isPastSelected);
			}
			else
			{
				isPastSelected = true;
				currLevel.DoTweenAtPosition();
			}
		}
	}


	/// <summary>
	/// With a valid selection, an overridden one starts overRidedLevelModelController; otherwise
	/// selectedSection starts only if it is unlocked and not yet won. The interstitial is requested
	/// before any of these checks, so it is requested on every press.
	/// </summary>
	public void startMissionButtonPressed()
	{
        ConsoliAds.Instance.ShowInterstitial(1);
		if (sectionPopup.isValidSelected)
		{
			if (sectionPopup.isOverRided)
			{
				GlobalGameManager.Instance.gameStateController.setSelectedLevel(sectionPopup.overRidedLevelModelController.getKey());
				LanletraAnalyticsManager.reportGeneralEvent("T_AS_" + (selectedSection.getLevelNumber()+1));
	
				OnPlayMissionClick();
			}
			else
			{
				if (selectedSection.getIfUnlocked() && !selectedSection.getIfWon())
				{
					GlobalGameManager.Instance.gameStateController.setSelectedLevel(selectedSection.getKey());

					LanletraAnalyticsManager.reportGeneralEvent("Tron_P_LevelSelected_" + (selectedSection.getLevelNumber() + 1));
	
					OnPlayMissionClick();
				}
			}

			
		}


		else
		{
			print("worked 3");
		}

	}


	void OnEnableStartMissionPanel(LevelModelController selected)
	{
		StartCoroutine(WaitForEnablePanel(selected));
	}

	/// <summary>
	/// The background fills to 1 over 0.5 s and the wait matches that duration, so the dialog items
	/// appear only after the fill ends.
	/// </summary>
	IEnumerator WaitForEnablePanel(LevelModelController selected)
	{
		print("HenchManThumb/" + selected.getHenchManThumbId());

		FlagText.text = selected.getMaxScore().ToString();
		EnemyText.text = selected.getAiNumber().ToString();
		EnemyImage.sprite = Resources.Load("HenchManThumb/" + selected.getHenchManThumbId(), typeof(Sprite)) as Sprite;
		EnemyNameText.text = selected.getLevelName();

		if (GlobalGameManager.Instance.getIfTutorialDone())
		{
			NotTutorialItem.SetActive(true);
			TutorialItem.SetActive(false);
			// Level numbers are zero-based here: level number 2 gives "Heat 3 : " followed by the
			// level name.
			HeadingText.text = "Heat " + (selected.getLevelNumber() + 1) + " : " + selected.getLevelName();
		}

		else
		{
			TutorialItem.SetActive(true);
			NotTutorialItem.SetActive(false);
			HeadingText.text = "Tutorial";
		}

		sectionPopup.StartMissionImage.gameObject.SetActive(false);
		StartMissionDialogBG.SetActive(true);

		StartMissionDialogBG.GetComponent<Image>().DOFillAmount(1, 0.5f);
		yield return new WaitForSeconds(.5f);
		StartMissionDialogItem.SetActive(true);

	}

	public void OnGarageClick()
	{
		MainMenuUIHandler.instance.mainMenuPanel.buttonPressed(2);
		MainMenuUIHandler.instance.isGamePlay = true;
	}
	

	public void OnCloseStartMissionPanel()
	{
		StartCoroutine(WaitForClosePanel());
	}

	/// <summary>
	/// Reverse of WaitForEnablePanel: the items hide first, the background empties over 0.5 s, and
	/// only after that wait is it deactivated and the start image shown again.
	/// </summary>
	IEnumerator WaitForClosePanel()
	{

		StartMissionDialogItem.SetActive(false);

		StartMissionDialogBG.GetComponent<Image>().DOFillAmount(0, 0.5f);


		yield return new WaitForSeconds(.5f);

		StartMissionDialogBG.SetActive(false);
		sectionPopup.StartMissionImage.gameObject.SetActive(true);
	}

	/// <summary>
	/// fillAmount is set straight to 0 so a later WaitForEnablePanel fill starts from empty.
	/// </summary>
	public void ClosePanelInstant()
	{
		StartMissionDialogItem.SetActive(false);

		StartMissionDialogBG.GetComponent<Image>().fillAmount = 0;

		StartMissionDialogBG.SetActive(false);
	}

	public void OnPlayMissionClick()
	{
		MainMenuUIHandler.instance.loadGamePlay();
	}

	/// <summary>
	/// The analytics number comes from overRidedLevelModelController, which clearScrollView sets to
	/// null; it holds a level only after a thumbnail tap.
	/// </summary>
	public void UnlockThisLevelInappButton()
	{
		IAPPlugin.BuyProduct(IAPPlugin.instance.skuListAndroid[8]);

		ConsoliAds.Instance.ShowInterstitial(1);

		LanletraAnalyticsManager.reportGeneralEvent("T_AU_" + (sectionPopup.overRidedLevelModelController.getLevelNumber() + 1));
	}

	/// <summary>
	/// SelectedLevelCell is null after clearScrollView until a cell is chosen by
	/// makeCellsForLevels, a tap or SetLevelUnlock.
	/// </summary>
	public void UnlockThisLevel()
	{
		sectionPopup.SelectedLevelCell.SetLevelUnlock();
	}
}
