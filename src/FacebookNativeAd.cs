/*
 * Fills this layout with an Audience Network native ad through ConsoliAds slot 0. On each enable,
 * unless the "RemoveAds" preference is set, it hands the text, image and button fields to
 * ConsoliAds, shows the ad and sets isInitialized, after which OnGUI forwards onGUIForNativeAd(0).
 * The loaded-event handler is subscribed on every enable and removed on disable, and disable also
 * destroys slot 0's native ad. When an ad loads, the call-to-action button and sponsored label are
 * revealed and the background becomes half transparent.
 */
using UnityEngine;
using UnityEngine.UI;
using AudienceNetwork;

[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]

public class FacebookNativeAd : MonoBehaviour
{
    bool isInitialized = false;

    [Header("Text:")]
    public Text advertiserName;
    public Text socialContext;
    public Text body;
    public Text sponsored;
    public Text status;

    [Header("Images:")]
    public GameObject mediaView;
    public GameObject iconImage;
    public GameObject bg;

    [Header("Buttons:")]
    public Button callToActionButton;

    [Header("Ad Choices:")]
    [SerializeField]
    private AdChoices adChoices;



    Image panel;

    private void OnEnable()
    {
        Debug.Log("******OnEnable Called*******");
        // A missing key reads as 0, so ads show until RemoveAds is stored as a non-zero value.
        if (PlayerPrefs.GetInt("RemoveAds", 0) == 0)
        {
            onConsoliAdsInitialization();
        }
        ConsoliAds.onNativeAdLoadedEvent += AfterAdsAction;
    }

    private void OnDisable()
    {
        ConsoliAds.onNativeAdLoadedEvent -= AfterAdsAction;
        ConsoliAds.Instance.onDestroyForNativeAd(0);
        
    }

    private void OnGUI()
    {
        Debug.Log("******On GUI Called******");
        // Unity can call OnGUI several times per frame, so this forwarding runs once per GUI event
        // rather than once per frame.
        if (isInitialized)
        {
            Debug.Log("*************AD Initialized*********");
            ConsoliAds.Instance.onGUIForNativeAd(0);
        }
    }
    void OnDestroy()
    {
        Debug.Log("NativeAdTest was destroyed!");
    }

    void Log(string s)
    {
        Debug.Log(s);
    }

    void onConsoliAdsInitialization()
    {
        Debug.Log("Sample: onConsoliAdsInitialization called ");
        ConsoliAds.Instance.ConfigureFacebookNativeAd(0, this.gameObject, advertiserName, socialContext, body, sponsored, status, mediaView, iconImage, callToActionButton);
        showAd();
        isInitialized = true;
    }

    public void showAd()
    {
        Debug.Log("showAd called ");
        ConsoliAds.Instance.ShowNativeAd(0);
    }


    /// <summary>
    /// Callback invoked when facebook native ad loads
    /// </summary>
    /// <param name="network">the Network name whose ad got loaded</param>
    private void AfterAdsAction(AdNetworkName network)
    {
        // These two elements are switched on only here, after an ad has loaded.
        callToActionButton.gameObject.SetActive(true);
        sponsored.gameObject.SetActive(true);
        panel = bg.GetComponent<Image>();
        // Color is a struct, so it is copied, changed and assigned back. Only alpha changes, to
        // 0.5, and the RGB values stay as they were.
        Color c = panel.color;
        c.a = 0.5f;
        panel.color = c;
    }


}
