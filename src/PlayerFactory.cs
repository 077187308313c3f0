using System.Collections.Generic;

/// <summary>
/// The riders by key; an index is the number after '_' in the key, as PlayerModelController.getPlayerIndex gives it.
/// </summary>
public class PlayerFactory
{
	private Dictionary<string, PlayerModelController> players;

	public void Init()
	{
		players = new Dictionary<string, PlayerModelController>();
	}

	public void addPlayerModelController(string key, PlayerModelController controller)
	{
		players[key] = controller;
	}

	/// <summary>
	/// Null when no rider has this key.
	/// </summary>
	public PlayerModelController getPlayerModelControllerForKey(string key)
	{
		PlayerModelController controller;
		players.TryGetValue(key, out controller);
		return controller;
	}

	/// <summary>
	/// Null when no rider has this index.
	/// </summary>
	public PlayerModelController getPlayerModelByIndex(int index)
	{
		foreach (PlayerModelController controller in players.Values)
		{
			if (controller.getPlayerIndex() == index)
			{
				return controller;
			}
		}
		return null;
	}
}
