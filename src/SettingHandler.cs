using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class SettingHandler : MonoBehaviour
{
    public Slider SoundSlider, SfxSlider;

    void Start()
    {
        // Puts the sliders at the saved levels and passes those through the change handlers so
        // they are reapplied.
        SoundSlider.value = Singleton<SoundManager>.Instance.Getsound();
        SfxSlider.value = Singleton<SoundManager>.Instance.GetSFx();
        OnSoundChange(Singleton<SoundManager>.Instance.Getsound());

        OnSfxChange(Singleton<SoundManager>.Instance.GetSFx());



    }
    public void OnSoundChange(float Value)
    {
        Singleton<SoundManager>.Instance.SetSound(Value);


    }
    public void OnSfxChange(float Value)
    {
        Singleton<SoundManager>.Instance.SetSFX(Value);
        // Skips the button click sound when it is unassigned or destroyed.
        if (MainMenuUIHandler.instance.ButtonAS)
        {
            MainMenuUIHandler.instance.ButtonAS.volume = Value;


        }

    }
}
