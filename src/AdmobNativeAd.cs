/*
 * Shows a native ad in ConsoliAds slot 0, using this UI object as its container. Start subscribes
 * to the initialization-success event before it asks ConsoliAds to initialize. The success handler
 * then configures slot 0, shows the ad and sets isInitialized. After that, Update calls
 * onGUIForNativeAd(0) every frame.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]
public class AdmobNativeAd : MonoBehaviour
{
    bool isInitialized = false;

    void Awake()
    {

        Log("Native ad ready to load.");

    }

    // Use this for initialization
    void Start()
    {
        SetupEvents();
            // The handler is subscribed first so that it is already in place if success is
            // reported during this call.
            ConsoliAds.Instance.initialize(true);
    }

    void SetupEvents()
    {

        ConsoliAds.onConsoliAdsInitializationSuccess += onConsoliAdsInitialization;
    }

    void Update()
    {
        if (isInitialized)
        {
            ConsoliAds.Instance.onGUIForNativeAd(0);
        }
    }

    void OnDestroy()
    {
        // Unsubscribing stops the static event from calling into this destroyed component.
        ConsoliAds.onConsoliAdsInitializationSuccess -= onConsoliAdsInitialization;
        Debug.Log("NativeAdTest was destroyed!");
    }

    void Log(string s)
    {
        Debug.Log(s);
    }

    void onConsoliAdsInitialization()
    {
        Debug.Log("Sample: onConsoliAdsInitialization called ");
        ConsoliAds.Instance.ConfigureAdmobNativeAd(0, this.gameObject, "Billboard1", "Billboard2");
        showAd();
        // The flag is set after showAd, so forwarding from Update starts on the next frame.
        isInitialized = true;
    }

    public void showAd()
    {
        Debug.Log("showAd called ");
        ConsoliAds.Instance.ShowNativeAd(0);
    }

}
