using System.Runtime.Serialization.Formatters.Binary;
using Endless2DTerrain;
using UnityEngine;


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
