/*
 * Fills the shared static friends list with the two character names other than the player's and
 * marks the player's index in the characters array, all during Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterSelectionInGame : MonoBehaviour
{
	public static List<string> friends = new List<string>();

	public bool[] characters;

	private int playerID;

	private int dressID;

	private int dressColorID;

	private void Awake()
	{
		GenFriends();
		dressID = PlayerPrefs.GetInt("PlayerDressID");
		dressColorID = PlayerPrefs.GetInt("DressColorID");
		for (int i = 0; i < characters.Length; i++)
		{
			if (i == playerID)
			{
				characters[i] = true;
			}
			else
			{
				characters[i] = false;
			}
		}
	}

	public void GenFriends()
	{
		playerID = PlayerPrefs.GetInt("CharacterID");
		if (playerID > 2)
		{
			// IDs above 2 are replaced by a random index of 0 or 1, since the integer form of
			// Random.Range excludes its upper bound.
			playerID = Random.Range(0, 2);
		}
		friends.Clear();
		if (playerID == 0)
		{
			friends.AddRange(new string[] { "OLIVIA", "JACK" });
		}
		else if (playerID == 1)
		{
			friends.AddRange(new string[] { "OGGY", "JACK" });
		}
		else if (playerID == 2)
		{
			friends.AddRange(new string[] { "OLIVIA", "OGGY" });
		}
	}
}
