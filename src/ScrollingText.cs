using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ScrollingText : MonoBehaviour {

    public List<string> messages;
    public Text UItext;
    

    // Use this for initialization
    void Start () {
        UItext.text = messages[Random.Range(0, messages.Count)];
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
