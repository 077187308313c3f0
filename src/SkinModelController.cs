/*
 * Indexes a list of SkinsModel by position and returns a skin's key, its price, or the number
 * after the underscore in its key.
 */
using System;
using System.Collections.Generic;

public class SkinModelController
{
	public List<SkinsModel> SkinModels
	{
		get;
		set;
	}

	public string getSkinKey(int SkinIndex)
	{
		return SkinModels[SkinIndex].Key;
	}

	public int getSkinIndex(int skinIndex)
	{
		return int.Parse(getSkinKey(skinIndex).Substring(getSkinKey(skinIndex).IndexOf('_') + 1));
	}

	public int getPrice(int skinIndex)
	{
		return SkinModels[skinIndex].price;
	}
}
