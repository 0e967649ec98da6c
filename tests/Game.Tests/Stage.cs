// Shared set-up for the tests: a fresh engine stand-in with its own data folder, and small builders
// for the objects a scene would hold.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Stage : IDisposable {
	protected readonly string dataPath;

	protected Stage() {
		dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		Host.DataPath = dataPath;
		Host.Reset();
	}

	public void Dispose() {
		Host.Reset();
		if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
	}

	/// <summary>A new scene object with the component T.</summary>
	protected static T Make<T>(string name = null, GameObject parent = null) where T : Component {
		GameObject go = new GameObject(name ?? typeof(T).Name);
		if (parent != null) go.transform.parent = parent.transform;
		return go.AddComponent<T>();
	}
}
