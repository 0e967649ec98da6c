// Stand-in for the Unity engine's UI types (UnityEngine.UI): they keep what the scripts set; nothing is drawn.
// Button.onClick runs its listeners when the host invokes it, as a click would.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class RectTransform : Transform {
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta = new Vector2(100, 100);
		/// <summary>
		/// Unlike Unity, this stub ignores anchors and pivot: the rect is always centred on the
		/// origin with sizeDelta as its size.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
	}
	public class CanvasRenderer : Component {
		float alpha = 1f;
		Material material = new Material();
		public void SetAlpha(float a) { alpha = a; }
		public float GetAlpha() { return alpha; }
		public Material GetMaterial() { return material; }
	}
	public class Canvas : Behaviour {
		public bool overrideSorting;
		public Camera worldCamera;
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction();
	[Serializable]
	public class UnityEvent {
		List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction a) { listeners.Add(a); }
		public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
	}
}

namespace UnityEngine.UI {
	public class Graphic : Behaviour {
		public Color color = Color.white;
		public CanvasRenderer canvasRenderer { get { return GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>(); } }
	}
	public class Text : Graphic {
		public string text = "";
	}
	public class Image : Graphic {
		public Sprite sprite;
		public Sprite overrideSprite;
	}
	public class RawImage : Graphic {
		public Texture texture;
	}
	public class GraphicRaycaster : Behaviour { }
	public class Button : Behaviour {
		[Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}
