/*
 * Serializable state of one item: its type, number, four flags and an id, saved and loaded by
 * PrefsKeys.
 */
using UnityEngine;
using System;

[System.Serializable]
public class StuffParams  
{
		public PrefsKeys.StuffType type;
		public int number;
		
		public bool visible;
		public bool unlocked;
		public bool purchased;
		public bool used;

		public string id;


		public StuffParams ()
		{
		}

		/// <summary>
		/// Sets every field except id, which stays null.
		/// </summary>
		public StuffParams (PrefsKeys.StuffType typ, int nr, bool isVisible, bool isUnlocked, bool wasPurchased, bool wasUsed)
		{
				type = typ;
				number = nr;
				
				visible = isVisible;
				used = wasUsed;
				purchased = wasPurchased;
				unlocked = isUnlocked;
		}
		
	
		
}
