/*
 * A level thumbnail in SectionPopup's grid that, when tapped, becomes the popup's selected cell
 * and rewrites the popup's info texts, start button and selection flags from its level. It relies
 * on SectionPopup.makeCellsForLevels having set sectionPopup and levelModelController; both are
 * null on a cell that was never bound. SetLevelUnlock unlocks its level and may make it the
 * selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class SmallLevelCellUI : MonoBehaviour
{
    public Image characterThumbNail;
    public GameObject LockImage;
    public GameObject CurrentSelected;

    [HideInInspector]
    public SectionPopup sectionPopup;

    [HideInInspector]
    public LevelModelController levelModelController;

    /// <summary>
    /// Scrollbar positions, x horizontal and y vertical, that SectionPopup applies when this cell
    /// becomes the default selection.
    /// </summary>
    public Vector2 ScrollBarValues;

    /// <summary>
    /// The previous cell is unhighlighted before this one takes its place. A won level keeps
    /// isOverRided true, so the start button replays it through the overridden path; an unlocked,
    /// unwon level clears it, so the default path starts selectedSection, just set to this level; a
    /// locked level shows the unlock button and gray sprite and makes the selection invalid.
    /// </summary>
    public void OnThumbnailClick()
    {
        if (sectionPopup.SelectedLevelCell)
        {
            sectionPopup.SelectedLevelCell.transform.localScale = new Vector3(1f, 1f, 1f);
            sectionPopup.SelectedLevelCell.CurrentSelected.SetActive(false);
        }
        sectionPopup.SelectedLevelCell = this;

        transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

        sectionPopup.isOverRided = true;
        sectionPopup.overRidedLevelModelController = levelModelController;

        sectionPopup.EnemyText.text = levelModelController.getAiNumber().ToString();
        sectionPopup.FlagText.text = levelModelController.getMaxScore().ToString();
        sectionPopup.sectionPanel.selectedSection = levelModelController;
        sectionPopup.RewardText.text = levelModelController.getLevelReward().ToString();
        sectionPopup.ArenaText.text = levelModelController.getLevelName();
        sectionPopup.arenaThumb.sprite = Resources.Load("LevelThumbs/" + levelModelController.getArenaImageId(), typeof(Sprite)) as Sprite;
        sectionPopup.SelectedLevelCell.CurrentSelected.SetActive(true);

        if (levelModelController.getIfWon())
        {
            sectionPopup.UnlockButton.SetActive(false);
            sectionPopup.StartMissionText.text = "REPLAY MISSION";
            sectionPopup.isValidSelected = true;
            sectionPopup.StartMissionImage.sprite = sectionPopup.GreenSprite;
        }
        else if (levelModelController.getIfUnlocked())
        {
            sectionPopup.UnlockButton.SetActive(false);
            sectionPopup.StartMissionText.text = "PLAY MISSION";
            sectionPopup.isOverRided = false;
            sectionPopup.StartMissionImage.sprite = sectionPopup.GreenSprite;

            sectionPopup.isValidSelected = true;
        }
        else
        {
            sectionPopup.UnlockButton.SetActive(true);
            sectionPopup.StartMissionText.text = "PLAY MISSION";
            sectionPopup.SelectedLevelCell.CurrentSelected.SetActive(true);
            sectionPopup.StartMissionImage.sprite = sectionPopup.GraySprite;
            sectionPopup.isValidSelected = false;
        }
    }

    /// <summary>
    /// The listener is added once, in Start, for the life of the cell.
    /// </summary>
    void Start()
    {
        characterThumbNail.GetComponent<Button>().onClick.AddListener(() => {
            OnThumbnailClick();
        });
    }
    /// <summary>
    /// The model is unlocked and the start button turns green "START MISSION" every time, but the
    /// cell claims the selection and enlarges only when no valid selection exists; isOverRided and
    /// the previous cell's highlight are left as they are.
    /// </summary>
    public void SetLevelUnlock()
    {
        levelModelController.unlockThisLevel();
        sectionPopup.StartMissionImage.sprite = sectionPopup.GreenSprite;
        sectionPopup.StartMissionText.text = "START MISSION";
        LockImage.SetActive(false);

        if (!sectionPopup.isValidSelected)
        {
            
            sectionPopup.SelectedLevelCell = this;
            sectionPopup.isValidSelected = true;
            transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        }
    }
}
