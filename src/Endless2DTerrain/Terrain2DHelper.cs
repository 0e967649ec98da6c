/*
 * Declares the serializable records for saved progress: UnlockableItem, ordered by id, and
 * SaveData, which holds scores, counters, unlocked ids, achievement progress and slot selections
 * defaulting to -1. The file also adds a lazy DistinctBy extension that keeps the first element
 * for each key.
 */
using UnityEngine;
using System.Collections;
using Endless2DTerrain;
using System;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using System.Runtime.Serialization.Formatters.Binary;

[Serializable()]
public class UnlockableItem : System.IComparable<UnlockableItem>
{
	public int id;
	public string name;
	public string DisplayName;
	public GameObject associatedPrefab;
	public UnlockableType type;
	/// <summary>
	/// Ordering uses only id, so two items with equal ids compare as equal even if their other
	/// fields differ; a null argument throws when y.id is read.
	/// </summary>
	public int CompareTo(UnlockableItem y)
	{
		return this.id.CompareTo(y.id);
	}
}

[Serializable()]
public class SaveData{
	
	public int maxLevel;
	public int endlessHighScore;
	public int starfishCount;
	public int numberOfDeaths;
	public int lastRatingDeaths;
	public bool userHasRated;

	public List<int> UnlockedItemIds;
	public List<BFAchievementData> SavedAchievementData;

	/// <summary>
	/// -1 lies outside the item ids, which start at 0 in GameState's catalog.
	/// </summary>
	public int CurrentHatId=-1;
	public int CurrentClothingId=-1;
	public int CurrentGlassesId=-1;
	public int CurrentBeardId=-1;
	public int CurrentAccessoireId=-1;

	public int prize1Id=-1;
	public int prize2Id=-1;
	public int prize3Id=-1;

	public bool userWasLoggedInToGP=true;
	public bool presentNotifcationsEnabled=true;
	public double presentAvailableTime=-1;
	public int currentPresentDelay=5;
	public string lastModeName="Main";

	public SaveData()
	{
		this.UnlockedItemIds=new List<int>();
		this.SavedAchievementData=new List<BFAchievementData>();
	}
}

namespace Endless2DTerrain
{
	public static class Extensions
	{
		public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
		{
			HashSet<TKey> seenKeys = new HashSet<TKey>();
			foreach (TSource element in source)
			{
				// HashSet.Add returns false for a key already seen, so with keys 1, 2, 1 only the
				// first two elements are yielded, in their original order.
				if (seenKeys.Add(keySelector(element)))
				{
					yield return element;
				}
			}
		}
	}
}
