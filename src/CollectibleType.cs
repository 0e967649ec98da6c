/// <summary>
/// Collectible kinds, with fixed values: starfish is 0 and pearl is 1.
/// </summary>
public enum CollectibleType
{
    starfish = 0,
    pearl = 1,
}
