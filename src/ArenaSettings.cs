/*
 * Whenever this component is enabled, it pushes this arena's ambient mode, its three ambient
 * colours and its skybox into the global RenderSettings, so the arena enabled last decides the
 * scene lighting.
 */
using UnityEngine;
using UnityEngine.Rendering;
public class ArenaSettings : MonoBehaviour {


	public AmbientMode ambientMode;
	public Color skyColour;
	public Color equatorColour,floorColour;
	public Material skyBox;
	void OnEnable () {
		RenderSettings.ambientMode = ambientMode;
		RenderSettings.ambientSkyColor = skyColour;
		RenderSettings.ambientEquatorColor = equatorColour;
		RenderSettings.ambientGroundColor = floorColour;
		RenderSettings.skybox = skyBox;
	}
	
}
