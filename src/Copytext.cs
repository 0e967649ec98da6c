/*
 * Mirrors another UI Text every frame, copying its string and its CanvasRenderer alpha, so fades
 * on the original also show here.
 */
using UnityEngine;
using UnityEngine.UI;

public class Copytext : MonoBehaviour {
	
	public Text original;
	public CanvasRenderer originalCR;
	Text target;
	CanvasRenderer targetCR;
	
	void Start () {
		target = GetComponent<Text>();
		targetCR = GetComponent<CanvasRenderer>();
	}
	
	void Update () {
		target.text = original.text;
		targetCR.SetAlpha(originalCR.GetAlpha());
	}
}
