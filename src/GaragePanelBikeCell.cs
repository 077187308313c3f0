/*
 * A garage bike cell whose DOTween animation plays on each enable and rewinds on each disable, so
 * it restarts every time the cell is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GaragePanelBikeCell : MonoBehaviour {

	public Image bgImage;
    public GameObject selectedSprite;
    public GameObject lockedIconSprite;
    public GameObject PriceTag;
    public DOTweenAnimation animation;

	void Awake(){
		// This replaces any value set in the inspector with the tween on this object.
		animation = GetComponent<DOTweenAnimation>();

	}

	void OnEnable()
	{
		animation.DOPlay();
	}
	void OnDisable()
	{
		animation.DORewind();
	}

}
