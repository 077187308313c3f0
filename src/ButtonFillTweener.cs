using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

/// <summary>
/// Loops an Image fill from 0 to 1 over 2.5 s, forever, each time the object is enabled.
/// </summary>
public class ButtonFillTweener : MonoBehaviour
{

    private Image image;
    private Tween tween;

    void Awake()
    {
        image = GetComponent<Image>();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    void OnEnable()
    {
        image.fillAmount = 0.0f;
        // Every enable starts the infinite tween again; OnDisable kills it.
        tween = DOTween.To(HandleDOGetter, HandleDOSetter, 1.0f, 2.5f).SetLoops(-1).SetEase(Ease.InOutSine).Play();
    }

    void OnDisable()
    {
        tween.Kill();
    }

    float HandleDOGetter()
    {
        return image.fillAmount;
    }


    void HandleDOSetter(float val)
    {

        image.fillAmount = val;
    }
}
