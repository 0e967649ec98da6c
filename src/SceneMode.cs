/*
 * Internal enum that tells a regular scene apart from a Pachinko scene.
 */
using UnityEngine;

enum SceneMode {
	Regular,
	Pachinko
}
