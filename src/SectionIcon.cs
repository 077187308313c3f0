/*
 * Drives one section icon on a selection screen. It shows the icon's locked and defeated badges
 * using the section factory's state, loads its thumbnail, and slides it on and off screen with
 * DOTween. Each move waits sectionNumber / 3 seconds, so the icons arrive one after another.
 * DoTweenAtPosition moves the selected icon to a fixed spot and shrinks it, and DOTweenIn brings
 * it back. SetController must run before any other method, because every method reads controller.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;


public class SectionIcon : MonoBehaviour
{
    public Text titleText;

    public Image mainThumb;

    public GameObject selected;

    public GameObject nonSelected;
    public SectionModelController controller;

    public ScrollRect henchManScroll;
    public GameObject lockedSprite;
    public GameObject DefeatedImage;
    /// <summary>
    /// Shared by all icons. Every unlocked icon that refreshes overwrites it, so it holds the last
    /// unlocked icon to refresh.
    /// </summary>
    public static SectionModelController lastUnlockedBoss;

    /// <summary>
    /// Set by the owning screen. buttonPressed passes this icon to it and does nothing while it is
    /// null.
    /// </summary>
    public Action<SectionIcon> buttonCallback = null;
    public void SetController(SectionModelController sectionController)
    {
        controller = sectionController;
    }

    public void buttonPressed()
    {
        if (buttonCallback != null)
            buttonCallback(this);
    }

    public void PreRefresh()
    {
        if (Singleton<GlobalGameManager>.Instance.sectionFactory.isUnlocked(controller.getKey()))
        {
            lockedSprite.SetActive(false);
            lastUnlockedBoss = controller;

            if (Singleton<GlobalGameManager>.Instance.sectionFactory.isWon(controller.getKey()))
            {
                DefeatedImage.SetActive(true);
            }
        }
        else
        {
            lockedSprite.SetActive(true);
        }
    }
    public void RefreshIcon()
    {
        // getSectionNumber must parse as a number. Section 3 waits 1 s and section 6 waits 2 s.
        float sectionTimeDelay = float.Parse(controller.getSectionNumber()) / 3;
        // The new sprite reuses the current sprite's rect and pivot, so mainThumb must already
        // hold a sprite.
        mainThumb.sprite = Sprite.Create(Resources.Load("SectionSprites/criminal_" + controller.getKey(), typeof(Texture2D)) as Texture2D, mainThumb.sprite.rect, mainThumb.sprite.pivot);
        // Even sections start 2000 units above their target and odd sections 2000 units below. For
        // section 4, direction is -1, so the start y is y + 2000.
        int direction = int.Parse(controller.getSectionNumber()) % 2 == 0 ? -1 : 1;

        var rt = GetComponent<RectTransform>();


        rt.localPosition = new Vector2(controller.getIconPosition().x, controller.getIconPosition().y - 2000 * direction);


        rt.DOLocalMove(controller.getIconPosition(), 0.5f).SetEase(Ease.InOutSine).SetDelay(sectionTimeDelay).OnStart(() =>
        {
            return;
        }).OnComplete(() =>
        {
            // The title types in over 0.5 s after a further 0.5 s. The badges are updated here,
            // only once the move has finished, using the same checks as PreRefresh.
            titleText.DOText(controller.getName(), 0.5f).SetDelay(0.5f);

            if (Singleton<GlobalGameManager>.Instance.sectionFactory.isUnlocked(controller.getKey()))
            {
                lockedSprite.SetActive(false);
                lastUnlockedBoss = controller;

                if (Singleton<GlobalGameManager>.Instance.sectionFactory.isWon(controller.getKey()))
                {
                    DefeatedImage.SetActive(true);
                }
            }
            else
            {
                lockedSprite.SetActive(true);
            }
            return;
        });

    }

    public void DoTweenOut(bool isRight)
    {
        float sectionTimeDelay = float.Parse(controller.getSectionNumber()) / 3;
        var rt = GetComponent<RectTransform>();

        // The icon leaves 2000 units to the left, or to the right when isRight is true. y stays
        // the same.
        Vector2 targetPosition = new Vector2(controller.getIconPosition().x - 2000, controller.getIconPosition().y);

        if (isRight)
            targetPosition = new Vector2(controller.getIconPosition().x + 2000, controller.getIconPosition().y);


        rt.DOLocalMove(targetPosition, 0.5f).SetEase(Ease.InOutSine).SetDelay(sectionTimeDelay).OnStart(() =>
        {
            // Executed at the beginning of the sequence.
            return;
        });
    }

    public void DoTweenAtPosition()
    {
        nonSelected.SetActive(false);
        float sectionTimeDelay = float.Parse(controller.getSectionNumber()) / 3;
        var rt = GetComponent<RectTransform>();

        // The same fixed local spot is used for every section.
        Vector2 targetPosition = new Vector2(300  , 650);


        rt.DOLocalMove(targetPosition, 0.5f).SetEase(Ease.InOutSine).SetDelay(sectionTimeDelay).OnStart(() =>
        {
            // Executed at the beginning of the sequence.
            return;
        });

        rt.DOScale(new Vector2(0.7f,0.7f), 0.5f).SetEase(Ease.InOutSine).SetDelay(sectionTimeDelay);


    }

    public void DOTweenIn()
    {
        // Shows the non-selected state again, which DoTweenAtPosition hid.
        nonSelected.SetActive(true);

        float sectionTimeDelay = float.Parse(controller.getSectionNumber()) / 3;
        var rt = GetComponent<RectTransform>();

        // The icon always starts from the left, whichever side DoTweenOut sent it to.
        rt.localPosition = new Vector2(controller.getIconPosition().x - 2000, controller.getIconPosition().y);

        rt.DOLocalMove(controller.getIconPosition(), 0.5f).SetEase(Ease.InOutSine).SetDelay(sectionTimeDelay).OnStart(() =>
        {
            // Executed at the beginning of the sequence.
            return;
        });
        // A selected icon grows back from its 0.7 scale.
        rt.DOScale(Vector3.one, 0.5f).SetEase(Ease.InOutSine).SetDelay(sectionTimeDelay);
    }
}
