/*
 * Builds and drives the arena picker. On Start it instantiates one cell per level into the scroll
 * view, gives each cell its level key and a thumbnail from Resources, and keeps the cells in
 * selectionUICells. Cell buttons call arenaPlayNowBtnClicked to pick a level and load gameplay, or
 * doubleVideoButtonPressed to unlock a level after a rewarded video. After populating, and after
 * an unlock, every cell refreshes its own status.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;



public class ArenaSelectionPanelHandler : MonoBehaviour,IUIPanelInterface
{

    public GameObject buyButton;
    public GameObject playButton;


    public GameObject bigLockedSprite;

    public GameObject bigThumbSelectedButton;

    public GameObject bigThumbOwnedButton;

    public GameObject bigThumbVideoButton;

    public GameObject cellPrefab;
    public List<ArenaSelectionUICell> selectionUICells = new List<ArenaSelectionUICell>();

    public ScrollRect scrollRect;




    void Start()
    {
        populateCells();
    }

    /// <summary>
    /// Sets the shared HUD for this panel: the car stats panel and the remove-ads button are hidden
    /// and the back button is shown.
    /// </summary>
    public void panelEnabled()
    {

        Singleton<PermenentUIPanelHandler>.Instance.carStatsPanel.gameObject.SetActive(false);
        Singleton<PermenentUIPanelHandler>.Instance.hud.backButton.SetActive(true);
        Singleton<PermenentUIPanelHandler>.Instance.hud.removeAds.SetActive(false);



    }
    
    void populateCells()
    {

        // There is one cell per entry in allLevelModelControllers, and cell i is filled from
        // section 0, level i. With 4 levels, the cells are levels 0 to 3 of section 0.
        for (int i = 0; i < Singleton<GlobalGameManager>.Instance.levelFactory.allLevelModelControllers.Count; i++)
        {
            ArenaSelectionUICell arenaCell = Instantiate(cellPrefab, scrollRect.content.transform).GetComponent<ArenaSelectionUICell>();

            arenaCell.levelKey = Singleton<GlobalGameManager>.Instance.levelFactory.getLevelBySectionAndLevelNumber(0, i).getKey();
            // The texture is loaded by the level key and wrapped in a new sprite that keeps the
            // prefab sprite's rect and pivot.
            arenaCell.levelImage.sprite = Sprite.Create(Resources.Load("LevelThumbs/" + arenaCell.levelKey, typeof(Texture2D)) as Texture2D, arenaCell.levelImage.sprite.rect, arenaCell.levelImage.sprite.pivot);
            arenaCell.DoAnimation(); 
            selectionUICells.Add(arenaCell);
        }
      
        resetAllButtonStates();

    }

    public void arenaPlayNowBtnClicked(string levelKey)
    {

        MainMenuUIHandler.instance.arenaSelectPressed = true;
        Singleton<GlobalGameManager>.Instance.gameStateController.setSelectedLevel(levelKey);
        MainMenuUIHandler.instance.loadGamePlay();
    }

    public void doubleVideoButtonPressed(string levelKey)
    {
        
        // The offer shows only when the rewarded video that pays for it is ready.
        if (ConsoliAds.Instance.IsRewardedVideoAvailable(5))
        {
            string levelName = Singleton<GlobalGameManager>.Instance.levelFactory.allLevelModelControllers[levelKey].getLevelName();

            LanletraMessagingSystem.instance.showPanel("Panel_Ok_Cross", null, "Lucky Chance", "You will be shown ads to unlock \n'" + levelName + "'", -1, ShowAnimationType.none, (accepted) =>
            {

                if (accepted)
                {
                    // The level unlocks once the video has been shown.
                    System.Action unlock = null;
                    // The handler removes itself before acting, so one shown video unlocks this
                    // level once. Refreshing the cells afterwards shows the new unlocked state.
                    unlock = () =>
                    {
                        ConsoliAds.onRewardedVideoAdShownEvent -= unlock;
                        Singleton<GlobalGameManager>.Instance.levelFactory.unlockThisLevel(levelKey);
                        Singleton<GlobalGameManager>.Instance.gameStateController.setSelectedLevel(levelKey);
                        resetAllButtonStates();
                    };
                    // Subscribing before ShowRewardedVideo means the shown event is caught even if
                    // it fires during that call.
                    ConsoliAds.onRewardedVideoAdShownEvent += unlock;
                    ConsoliAds.Instance.ShowRewardedVideo(5);
                }


            }, 0, false);


        }
        else
        {
            LanletraMessagingSystem.instance.showPanel("Panel_Ok_Cross", null, "NETWORK ERROR", "No Ads Available \nCheck your network.", -1, ShowAnimationType.none, null, 0, false);
        }


    }


    /// <summary>
    /// Each cell recomputes its own buttons in resetStatus. This runs after populating and after a
    /// video unlock.
    /// </summary>
    void resetAllButtonStates()
    {
        if (selectionUICells.Count > 0)
        {
            foreach (var selectionUICell in selectionUICells)
            {
                selectionUICell.resetStatus();
            }
        }
      
    }


}
