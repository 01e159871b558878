using UnityEngine;
using TMPro;
using UnityEngine.UI;
namespace RoadCrossing.Types
{
	/// <summary>
	/// This class store the information about shop items
	/// </summary>
	[System.Serializable] 
	public class ShopItem
	{
		public Transform itemButton;					//Button of this item in the shop
		public int lockState; 					// This value decide wether a icon should be shown
		/// <summary>
		/// Default price of 100 gold, used unless the inspector sets another value.
		/// </summary>
		public int costToUnlock = 100; 		// Gold needed for unlocking
		public int ID;							// identifies the item 
		public GameObject lockIcon;					//Icon shown if the item is still not unlocked
		public GameObject tryButton; 				//Gameobject that is only shown until an item has been purchased
		public TextMeshProUGUI bestScoreTXT;					//Text Mesh that is only shown when an item is new and has not been purchased ... it tells the player how far he has gone in the game
		/// <summary>
		/// Heading label shown with bestScoreTXT.
		/// </summary>
		public TextMeshProUGUI bestScoreHeadingTXT;
		/// <summary>
		/// Legacy UI Text counterparts of the two TextMeshPro labels above.
		/// </summary>
		public Text bestScoreText;					//Text Mesh that is only shown when an item is new and has not been purchased ... it tells the player how far he has gone in the game
		public Text bestScoreHeading;					//Text Mesh that is only shown when an item is new and has not been purchased ... it tells the player how far he has gone in the game
		/// <summary>
		/// Key used to read and write this item's PlayerPrefs entry.
		/// </summary>
		public string levelPrefsName = "LevelName"; // The name of the corresponding playerPrefs variable
	}
}
