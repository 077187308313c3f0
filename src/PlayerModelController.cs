/*
 * Wraps one PlayerModel, reads price and unlock XP from its table and records purchases through
 * GameStateController.
 */
using System;
using System.Collections.Generic;

public class PlayerModelController
{
	public PlayerModel playerModel
	{
		get;
		set;
	}

	public bool getIfBought()
	{
		return playerModel.isPlayerBought;
	}

	public void buyThisPlayer()
	{
		// The guard keeps the state's isBought table from getting a second Add for the same key,
		// which would throw.
		if (!playerModel.isPlayerBought)
		{
			playerModel.isPlayerBought = true;
			Singleton<GlobalGameManager>.Instance.gameStateController.buyThisPlayer(playerModel.playerKey);
		}
	}

	public int getPlayerIndex()
	{
		string playerKey = playerModel.playerKey;
		int underscoreIndex = playerKey.IndexOf('_');
		return int.Parse(playerKey.Substring(underscoreIndex + 1));
	}

	public int getPrice()
	{
		return (int)playerModel.myHash["price"];
	}

	public int getXpLevel()
	{
		return (int)playerModel.myHash["UnlockXp"];
	}

	public List<SkinsModel> getAllSkins()
	{
		return playerModel.AllSkins;
	}
}
