/*
 * Shows the level grid for the equipped bike: initPopup resets the selection flags and the
 * previous highlighted cell, then walks every level of every section and binds each to the next
 * pre-placed SmallLevelCellUI in allCells. The first unlocked level not yet won becomes the
 * default selection, filling the info texts, arena thumbnail and scrollbar positions and setting
 * SectionPanelHandler.selectedSection. The public flags here are also written by SmallLevelCellUI
 * and read by SectionPanelHandler when the start button is pressed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class SectionPopup : MonoBehaviour
{
    public Image arenaThumb;
    public Text bikeName;
    public Image BikeThumbNail;
    public ScrollRect scrollView;

    public List<SmallLevelCellUI> allCells = new List<SmallLevelCellUI>();
    public Text StartMissionText;
    public Image StartMissionImage;
    public Sprite GreenSprite, GraySprite;
    public Image BgImage;
    public GameObject UnlockButton;
    public SectionPanelHandler sectionPanel;

    public Text EnemyText;
    public Text FlagText;
    public Text RewardText;
    public Text ArenaText;

    public GameObject levelCellPrefab;

    /// <summary>
    /// True after a thumbnail tap on a won or locked level; cleared when an unlocked, unwon level
    /// is tapped and by initPopup.
    /// </summary>
    [HideInInspector]
    public bool isOverRided;
    /// <summary>
    /// True when the current selection may be started; false after initPopup until a playable level
    /// is selected or unlocked.
    /// </summary>
    [HideInInspector]
    public bool isValidSelected;
    [HideInInspector]
    public LevelModelController overRidedLevelModelController;

    [HideInInspector]
    public SmallLevelCellUI SelectedLevelCell;
    private bool isUnlockSelected;
    /// <summary>
    /// Flags are reset before the walk so makeCellsForLevels can choose a fresh default;
    /// clearScrollView runs first because it shrinks, unhighlights and nulls the old
    /// SelectedLevelCell.
    /// </summary>
    public void initPopup()
    {
        isValidSelected = false;
        isUnlockSelected = false;

        isOverRided = false;

        clearScrollView();
        makeCellsForLevels();
    }

    void OnEnable()
    {
        SoundManager.Instance.playSfx(Sfx.buttonClick);
    }


    void OnDisable()
    {
        UnlockButton.SetActive(false);
    }

    void makeCellsForLevels()
    {
        int cellNumber = 0;

        bikeName.text = GlobalGameManager.Instance.carFactory.getCarModelByIndex(GlobalGameManager.Instance.gameStateController.getEquippedCarIndex()).carModel.carName;

        // The thumbnail path is built from the equipped car index and the skin index equipped for
        // that car's key.
        BikeThumbNail.sprite = Resources.Load("BikesTex/Thumbnail/" + GlobalGameManager.Instance.gameStateController.getEquippedCarIndex() + "/" + GlobalGameManager.Instance.gameStateController.getEquippedSkinIndex(GlobalGameManager.Instance.gameStateController.getEquippedCarKey()), typeof(Sprite)) as Sprite;

        foreach (SectionModelController sectionController in GlobalGameManager.Instance.sectionFactory.allLevelModelControllers.Values)
        {
            foreach (LevelModelController levelController in GlobalGameManager.Instance.levelFactory.getAllLevelsForSection(sectionController.getKey()))
            {
                // Cells are never created here: once every cell in allCells is bound the walk
                // stops. Example: with 10 cells and 12 levels, only the first 10 levels are bound.
                if (cellNumber >= allCells.Count)
                {
                    return;
                }

                SmallLevelCellUI cell = allCells[cellNumber];
                cell.levelModelController = levelController;
                cell.sectionPopup = this;

                // Won and unlocked levels both lose the lock icon; only the first unlocked, unwon
                // level in walk order becomes the selection, since isValidSelected stays true
                // after it is chosen.
                if (levelController.getIfUnlocked())
                {
                    if (levelController.getIfWon())
                    {
                        cell.LockImage.SetActive(false);
                    }
                    else
                    {
                        cell.LockImage.SetActive(false);
                        if (!isValidSelected)
                        {
                            SelectedLevelCell = cell;
                            SelectedLevelCell.CurrentSelected.SetActive(true);
                            SelectedLevelCell.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                            
                            EnemyText.text = SelectedLevelCell.levelModelController.getAiNumber().ToString();
                            FlagText.text = SelectedLevelCell.levelModelController.getMaxScore().ToString();
                            RewardText.text = SelectedLevelCell.levelModelController.getLevelReward().ToString();
                            ArenaText.text = SelectedLevelCell.levelModelController.getLevelName();
                            arenaThumb.sprite = Resources.Load("LevelThumbs/" + levelController.getArenaImageId(), typeof(Sprite)) as Sprite;

                            // Scrollbars jump to the values stored on the cell, x for horizontal
                            // and y for vertical.
                            scrollView.horizontalScrollbar.value = SelectedLevelCell.ScrollBarValues.x;
                            scrollView.verticalScrollbar.value = SelectedLevelCell.ScrollBarValues.y;

                            isValidSelected = true;

                            sectionPanel.selectedSection = levelController;
                            print("Time Worked");
                        }
                    }
                }
                else
                {
                    cell.LockImage.SetActive(true);
                }
                cellNumber++;
            }
        }
    }

    /// <summary>
    /// When nothing was selected, the start button text and sprite are left as they are; otherwise
    /// the old cell is unhighlighted and the button goes back to green "PLAY MISSION".
    /// </summary>
    void clearScrollView()
    {
        isOverRided = false;
        overRidedLevelModelController = null;
        if (SelectedLevelCell)
        {
            SelectedLevelCell.transform.localScale = new Vector3(1f, 1f, 1f);
            SelectedLevelCell.LockImage.SetActive(false);
            SelectedLevelCell.CurrentSelected.SetActive(false);
            StartMissionText.text = "PLAY MISSION";
            StartMissionImage.sprite = GreenSprite;
        }
        SelectedLevelCell = null;
    }
}
