/*
 * Defines two serializable achievement records, each ordered by id. BFAchievement carries the full
 * description, platform and progress, while BFAchievementData keeps only the id, current score and
 * unlocked flag, the form that SaveData stores in SavedAchievementData.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using Endless2DTerrain;

[Serializable()]
public class BFAchievement : System.IComparable<BFAchievement> 
{
	public int id;
	public string name;
	public string displayName;
	public string platformId;
	public AchievementPlatform platform;
	public AchievementType type;
	/// <summary>
	/// Defaults to an empty string rather than null, so an unset URL can still be read as a string.
	/// </summary>
	public string imgURL=String.Empty;
	public int currentScore;
	public int requiredScore;
	public bool unlocked;

	public int CompareTo(BFAchievement y)
	{
		return this.id.CompareTo(y.id);
	}
}
[Serializable()]
public class BFAchievementData : System.IComparable<BFAchievementData> 
{
	public int id;
	public int currentScore;
	public bool unlocked;

	public int CompareTo(BFAchievementData y)
	{
		return this.id.CompareTo(y.id);
	}
}
