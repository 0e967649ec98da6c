/*
 * Enums that name the platform an achievement belongs to and how an achievement is counted.
 */
using System;

public enum AchievementPlatform
{
    None,
    GooglePlayGames,
    Newgrounds,
}

public enum AchievementType
{
    OneOff,
    Progress,
    Score,
}
