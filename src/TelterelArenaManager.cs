using UnityEngine;
using UnityEngine.AI;

public class TelterelArenaManager : MonoBehaviour
{

	public static TelterelArenaManager instance;
	private NavMeshDataInstance m_NavMeshInstance;

	// Use this for initialization
	private void Awake()
	{
		instance = this;
	}
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}

	// The arena's navmesh goes with it, so a reloaded arena doesn't overlap the old one.
	void OnDestroy()
	{
		m_NavMeshInstance.Remove();
	}

	/// <summary>
	/// Assets are loaded by the pattern TNW/&lt;key&gt;/&lt;type&gt;_&lt;key&gt;. If one is
	/// missing, Instantiate gets null and the load fails.
	/// </summary>
	public void loadArena(string arenaKey)
	{
		GameObject arena = Instantiate(Resources.Load("TNW/" + arenaKey + "/arena_" + arenaKey, typeof(GameObject))) as GameObject;
		GameObject waypoints = Instantiate(Resources.Load("TNW/" + arenaKey + "/waypoints_" + arenaKey, typeof(GameObject))) as GameObject;
		NavMeshData navData = Instantiate(Resources.Load("TNW/" + arenaKey + "/navmesh_" + arenaKey, typeof(NavMeshData))) as NavMeshData;
		Material skyMaterial = Instantiate(Resources.Load("TNW/" + arenaKey + "/sky_" + arenaKey, typeof(Material))) as Material;

		// The navmesh is placed to match the arena's transform, so agents walk on the spawned
		// geometry.
		m_NavMeshInstance = NavMesh.AddNavMeshData(navData, arena.transform.position, arena.transform.rotation);

		RenderSettings.skybox = skyMaterial;
	}
}
