// Stand-in for the Unity engine's renderers, textures, animation, audio and particles. They keep the state
// the scripts set and read; nothing is drawn, animated or played. Sounds and particles are counted.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Texture : Object {
		public int width, height;
	}
	public class Texture2D : Texture {
		public byte[] data;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>
		/// Unlike Unity, this stub does not decode the image: width and height stay unchanged, and
		/// any non-empty bytes return true.
		/// </summary>
		public bool LoadImage(byte[] bytes) { data = bytes; return bytes != null && bytes.Length > 0; }
	}
	public class RenderTexture : Texture { }
	public class Sprite : Object {
		public Texture2D texture;
	}

	public class Material : Object {
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		internal Renderer owner;
		public Vector2 mainTextureOffset;
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) {
			if (source == null) return;
			name = source.name;
			foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
			mainTextureOffset = source.mainTextureOffset; mainTexture = source.mainTexture;
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public void SetColor(string property, Color value) { colors[property] = value; }
		public Color GetColor(string property) { Color c; return colors.TryGetValue(property, out c) ? c : Color.white; }
	}

	public class Renderer : Component {
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
		public Material sharedMaterial;
		// as in the engine, reading material gives this renderer its own copy
		public Material material {
			get {
				if (sharedMaterial == null || sharedMaterial.owner != this) sharedMaterial = new Material(sharedMaterial) { owner = this };
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}
	}
	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class MeshRenderer : Renderer { }
	public class LineRenderer : Renderer {
		public Vector3[] positions = new Vector3[2];
		public float startWidth, endWidth;
		public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public Color startColor = Color.white, endColor = Color.white;
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}
	public class TrailRenderer : Renderer {
		public float time = 5f;
		public float startWidth = 1f;
		public float endWidth;
	}
	public class Animator : Behaviour {
		public readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public string playing;
		public float speed = 1f;
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
		public void Play(string stateName) { playing = stateName; }
		/// <summary>
		/// The layer is ignored in this stub, unlike Unity.
		/// </summary>
		public void Play(string stateName, int layer) { playing = stateName; }
		public void StopPlayback() { playing = null; }
	}

	public class AudioClip : Object {
		public float length;
	}
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>Every clip this source was asked to play, in order (nothing is heard).</summary>
		public readonly List<AudioClip> played = new List<AudioClip>();
		/// <summary>
		/// In this stub isPlaying stays true until Stop; in Unity it turns false when a clip that
		/// does not loop ends.
		/// </summary>
		public void Play() { isPlaying = clip != null; played.Add(clip); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { played.Add(c); }
		public void PlayOneShot(AudioClip c, float volumeScale) { played.Add(c); }
		public static void PlayClipAtPoint(AudioClip c, Vector3 position) { PlayClipAtPoint(c, position, 1f); }
		// as in the engine: a temporary "One shot audio" object plays the clip and is destroyed when it ends
		public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume) {
			if (c == null) return;
			GameObject g = new GameObject("One shot audio");
			g.transform.position = position;
			AudioSource a = g.AddComponent<AudioSource>();
			a.clip = c; a.volume = volume; a.Play();
			Object.Destroy(g, c.length);
		}
	}

	public class ParticleSystem : Component {
		public bool enableEmission = true;
		public float emissionRate = 10f;
		public float startSpeed = 5f;
		public bool isPlaying { get; private set; }
		/// <summary>How many particles were emitted by Emit (nothing is simulated).</summary>
		public int emitted;
		public void Emit(int count) { emitted += count; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Clear() { emitted = 0; }
	}
}
