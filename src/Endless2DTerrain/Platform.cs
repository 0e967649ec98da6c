/*
 * Serializable platform prefab data with a name, a vertical offset and a spawn chance. Also holds
 * render queue constants for the background, front plane and detail plane in the Endless2DTerrain
 * namespace.
 */
using System;
using Endless2DTerrain;
using UnityEngine;

[Serializable]
public struct platformPrefabInfo {
	public string name;
	public float yOffset;
	public float spawnChance;
}

namespace Endless2DTerrain {
	public static class RenderQueue {

		public const int FrontPlane = 1;

		public const int DetailPlane = 2;

		public const int Background = 0;

	}

}
