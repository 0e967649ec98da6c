// Stand-ins for outside code the scripts call, served nowhere: the Endless2DTerrain terrain asset's
// TerrainDisplayer (it keeps its prefab rules and pool; it generates no terrain), a device's notification
// service (NativeToolkit) and the match types of a sign-in service's plug-in (GooglePlayGames).
using System.Collections.Generic;
using UnityEngine;

public class TerrainDisplayer : MonoBehaviour {
	public List<Endless2DTerrain.PrefabRule> PrefabRules = new List<Endless2DTerrain.PrefabRule>();
	public Endless2DTerrain.PrefabManager PrefabManager = new Endless2DTerrain.PrefabManager();
}

public static class NativeToolkit {
	public static void ClearLocalNotifications() { System.Console.WriteLine("[notifications] cleared"); }
}

namespace Endless2DTerrain {
	[System.Serializable]
	public class PrefabRule {
		public GameObject PrefabToClone;
		public List<int> ActiveLevels = new List<int>();
		public int MinLevel;
		public int MaxLevel;
	}

	public class PrefabPool {
		public readonly List<GameObject> Objects = new List<GameObject>();
		public void Remove(GameObject go) { Objects.Remove(go); }
	}

	public class PrefabManager {
		public PrefabPool Pool = new PrefabPool();
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer {
	public class Invitation { }
	public class TurnBasedMatch { }
}
