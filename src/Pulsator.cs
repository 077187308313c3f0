using DG.Tweening;
using UnityEngine;

public class Pulsator : MonoBehaviour {
    public Transform myTransfrom;
	private Tween myTween;
	void OnEnable () {
        myTransfrom = GetComponent<Transform>();
        // Every enable starts an endless yoyo from the current scale to 1.2 and back.
        myTween = transform.DOScale(1.2f, 1f);
        myTween.SetLoops(-1, LoopType.Yoyo);
        myTween.SetEase(Ease.InOutSine);
    }
	// The endless tween stops with the object; the next enable starts a new one.
	void OnDisable () {
		stopPulsing ();
	}
	void Start () {
	}
    void Update () {
	}

	public void stopPulsing()
	{
		if (myTween != null) {

			myTween.Kill ();
		}
	}

	/// <summary>
	/// halfCycleDuration is in seconds: 0.5 means 0.5 s up and 0.5 s down.
	/// </summary>
	public void pulseScale(float scale=3f,float halfCycleDuration=0.5f)
	{
		if (myTween != null) {
			// The old tween is killed first so two tweens don't fight over the scale.
			myTween.Kill ();
		}
        myTween = transform.DOScale(scale, halfCycleDuration);
        myTween.SetLoops(-1,LoopType.Yoyo);
        myTween.SetEase(Ease.InOutSine);
    }
}
