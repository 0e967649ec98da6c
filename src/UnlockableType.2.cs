/// <summary>
/// Unlockable item categories. The present oyster never offers Consolation items.
/// </summary>
public enum UnlockableType {
	Hat,
	Clothing,
	Glasses,
	Beard,
	Accessoire,
	Consolation
}
