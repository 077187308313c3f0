/*
 * Scrolls the renderer's main texture by scrollOfset per second and reverses the horizontal
 * direction on a timer. Start picks a whole-second period from 4 to 10 and repeats the flip at
 * that period.
 */
using UnityEngine;

public class TextureUVOffset : MonoBehaviour {

	public Vector2 scrollOfset;
	Vector2 offset ;
	[HideInInspector]
	public Renderer renderer;


	private float speed = 1;
	private int changeValueTime=5;
	private float maxTime = 10.0f;          // The maximum time to wait
	private float minTime = 4.0f;          // The minimum time to wait


	void Start() {




		renderer = GetComponent<Renderer>();
		changeValueTime =(int) Random.Range(minTime, maxTime);
		InvokeRepeating("ChangeValueOffsetTime",changeValueTime,changeValueTime);

	}




	void Update()
	{
	
		 offset += scrollOfset * speed * Time.deltaTime;
		// renderer.material gives this renderer its own material instance, so other objects that
		// share the material do not scroll.
		this.renderer.material.SetTextureOffset("_MainTex", offset);
	}

	void ChangeValueOffsetTime()
	{
		scrollOfset.x = -scrollOfset.x;

	}
}
