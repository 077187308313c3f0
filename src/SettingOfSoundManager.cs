/*
 * Mirrors the sound manager's music and effects settings in two toggles and two sliders. The
 * controls are filled from the manager each time the panel is enabled. Each handler writes its
 * control's value back to the manager. Enabling the panel also requests an interstitial ad before
 * anything else.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingOfSoundManager : MonoBehaviour
{
    public Toggle audioSound;
    public Toggle sfxSound;
    public Slider musicBar;
    public Slider sfxBar;

    void OnEnable()
    {
        ConsoliAds.Instance.ShowInterstitial(2);
        // With no sound manager, the controls keep their previous values. The handlers below use
        // Instance without this check.
        if (Singleton<SoundManager>.Instance == null)
        {
            return;
        }
        if (Singleton<SoundManager>.Instance)
        {
            // Setting isOn or value can raise the controls' change events. If the handlers are
            // hooked to those events, they write the same values back.
            audioSound.isOn = Singleton<SoundManager>.Instance.getMusicIsEnable();
            sfxSound.isOn = Singleton<SoundManager>.Instance.getSfxEnalbled();
            musicBar.value = Singleton<SoundManager>.Instance.Getsound();
            sfxBar.value = Singleton<SoundManager>.Instance.GetSFx();
        }
    }

    public void OnMusicValueChange()
    {
        Singleton<SoundManager>.Instance.setMusicEnables(audioSound.isOn);
    }

    public void OnSfxValueChange()
    {
        Singleton<SoundManager>.Instance.setSfxEnabled(sfxSound.isOn);
    }

    public void OnSfxValueSlider()
    {
        Singleton<SoundManager>.Instance.SetSFX(sfxBar.value);
    }

    public void OnSoundValueChangeSlider()
    {
        Singleton<SoundManager>.Instance.SetSound(musicBar.value);
    }
}
