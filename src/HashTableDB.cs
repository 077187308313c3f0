/*
 * Static helpers for reading and logging the Hashtables produced by plist parsing.
 */
using System;
using System.Collections;
using UnityEngine;

public static class HashTableDB
{
	/// <summary>
	/// Scans linearly and compares keys as strings. It returns the first match, or logs and returns
	/// null; a key that is not a string makes the cast throw.
	/// </summary>
	public static object getValueForKey(Hashtable inputTable, string key)
	{
		foreach (DictionaryEntry item in inputTable)
		{
			if (string.Equals((string)item.Key, key))
			{
				return item.Value;
			}
		}
		Debug.Log("Key : " + key + "not found when parsing some table");
		return null;
	}

	public static void printHashTable(Hashtable inputTable)
	{
		if (inputTable != null)
		{
			foreach (DictionaryEntry item in inputTable)
			{
				Debug.Log((string)item.Key + "   " + item.Value);
			}
		}
	}

	public static void printArrayList(ArrayList inputList)
	{
		if (inputList != null)
		{
			foreach (object item in inputList)
			{
				Debug.Log(item);
			}
		}
	}
}
