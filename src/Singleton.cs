using UnityEngine;

/// <summary>
/// Base of the persistent managers: one live instance, found in the scene or made on demand, kept
/// across scene loads. A second copy brought by a scene load removes itself.
/// </summary>
public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T liveInstance;

	public static T Instance
	{
		get
		{
			if (liveInstance == null)
			{
				liveInstance = FindObjectOfType<T>();
				if (liveInstance == null)
				{
					liveInstance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
			}
			return liveInstance;
		}
	}

	// Registration is done here rather than in Awake, because subclasses declare their own Awake.
	private void OnEnable()
	{
		if (liveInstance == null)
		{
			liveInstance = this as T;
		}
		if (liveInstance != this)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		OnEnableCallback();
	}

	private void OnApplicationQuit()
	{
		OnApplicationQuitCallback();
	}

	protected abstract void OnEnableCallback();

	protected abstract void OnApplicationQuitCallback();
}
