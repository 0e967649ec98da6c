/*
 * Holds a fixed catalog of three items and the list of unlocked ones, persisting them to
 * "savedGames.gd" under Application.persistentDataPath with BinaryFormatter. Save writes only
 * unlocked ids. Load, if the file exists, deserializes it and maps each stored id back to its
 * catalog entry. The SaveData in sd is static, so every GameState instance shares the last one
 * saved or loaded.
 */
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using Endless2DTerrain;
using UnityEngine;

public class GameState{
	public List<UnlockableItem> AllAvailableItems;
	public List<UnlockableItem> UnlockedItems;
	public int maxScore;
	static SaveData sd;
	public GameState()
	{
		this.AllAvailableItems = new List<UnlockableItem>{
			new UnlockableItem{id=0, name="tophat",DisplayName="Top Hat"},
			new UnlockableItem{id=1,name="redhat",DisplayName="Red Hat"},
			new UnlockableItem{id=2,name="hair",DisplayName="Hair"} };
		this.UnlockedItems = new List<UnlockableItem>();
	}


	public void Save()
	{
		// A new SaveData is built on each save, so every field except UnlockedItemIds is written
		// with its default value.
		sd = new SaveData();
		foreach(UnlockableItem item in UnlockedItems)
		{ sd.UnlockedItemIds.Add(item.id); }
		
		BinaryFormatter bf = new BinaryFormatter ();
		// File.Create overwrites any earlier save at this path.
		FileStream file = File.Create (Application.persistentDataPath + "/savedGames.gd");
		bf.Serialize (file, sd);
		file.Close();
	}
		
	public void  Load()
	{
		if(File.Exists(Application.persistentDataPath + "/savedGames.gd"))
		{
		BinaryFormatter bf = new BinaryFormatter ();
		FileStream file = File.Open (Application.persistentDataPath + "/savedGames.gd", FileMode.Open);
		// The finally block closes the file even when deserialization throws; the exception still
		// propagates and UnlockedItems is left unchanged.
		try { sd = (SaveData)bf.Deserialize (file); }
		finally { file.Close(); }
		
			this.UnlockedItems= new List<UnlockableItem>();
			foreach(int id in sd.UnlockedItemIds)
			{
				// Find returns null for an id missing from the catalog, so such an id adds a null
				// entry.
				this.UnlockedItems.Add(this.AllAvailableItems.Find(x => x.id==id));
			}
			this.UnlockedItems.TrimExcess();
		}
	}
}
