using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GameObject helpers.
/// </summary>
public static class GameObjectExtensions
{
	/// <summary>
	/// The components in the children and below, active or not, without the object's own.
	/// </summary>
	public static T[] GetComponentsOnlyInChildren<T>(this GameObject gameObject) where T : Component
	{
		List<T> found = new List<T>();
		foreach (T component in gameObject.transform.GetComponentsInChildren<T>(true))
		{
			if (component.gameObject != gameObject)
			{
				found.Add(component);
			}
		}
		return found.ToArray();
	}
}
