using UnityEngine;

public class octopus : MonoBehaviour {
  public Material lineMaterial;
  public SpriteRenderer srLeftEyelid;
  public SpriteRenderer srRightEyelid;
  public AudioClip highScore;
  public GameObject flag;
  public GameObject trophy;

  Animator anim;
  LineRenderer lineRenderer;
  bool wavedSinceEnabled;
  Transform player;

  /////////////////////
  // The Start function is called before the first frame update
  //
  void Start() {
    // The line is created here, once. OnEnable runs before Start on the first enable, which is why
    // it checks for null.
    lineRenderer = gameObject.AddComponent<LineRenderer>();
    lineRenderer.material = lineMaterial;
    lineRenderer.material.SetColor("_Color", new Color(1, 1, 1, 1));
    lineRenderer.SetWidth(2, 2);
    lineRenderer.SetVertexCount(2);
    lineRenderer.sortingLayerName = "Background";
    lineRenderer.SetPosition(0, transform.position);
    lineRenderer.SetPosition(1, new Vector3(transform.position.x, transform.position.y + 50f, transform.position.z));

    Invoke("StartBlink", Random.Range(0.5f, 10f));

    GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
    foreach(GameObject go in players) {
      // The last object tagged Player is used.
      player = go.transform;
    }

    if(Application.loadedLevelName == "Main") {
      flag.SetActive(true);
    }
    else {
      trophy.SetActive(true);
    }
  }

  /////////////////////
  // The Update function is called every frame
  //
  void Update() {}

  /////////////////////
  // Called when the Octopus is enabled
  //
  void OnEnable() {
    // The Animator is fetched on every enable, and Wave relies on it being set.
    anim = GetComponent<Animator>();
    anim.Play("idle", 0);
    wavedSinceEnabled = false;
    if(lineRenderer != null) {
      lineRenderer.SetPosition(0, transform.position);
      lineRenderer.SetPosition(1, new Vector3(transform.position.x, transform.position.y + 50f, transform.position.z));
    }
  }

  /////////////////////
  // Invoke BlinkAnimation
  //
  void StartBlink() {
    // If either eyelid is missing, this retries every 0.2 s until both are assigned.
    if(srLeftEyelid != null && srRightEyelid != null) {
      srLeftEyelid.enabled = true;
      srRightEyelid.enabled = true;
      // Each blink keeps the eyelids shown for 0.2 s.
      Invoke("StopBlink", 0.2f);
    }
    else {
      Invoke("StartBlink", 0.2f);
    }
  }

  /////////////////////
  // Cancel BlinkAnimation
  //
  void StopBlink() {
    srLeftEyelid.enabled = false;
    srRightEyelid.enabled = false;
    Invoke("StartBlink", Random.Range(0.5f, 10f));
  }

  /////////////////////
  // Start Wave UI animation
  //
  public void Wave() {
    // Further waves are ignored until the next OnEnable.
    if(!wavedSinceEnabled) {
      anim.SetBool("wave", true);
      wavedSinceEnabled = true;

      if(Application.loadedLevelName == "Main") {        
        player.SendMessageUpwards("checkShockFinishAchievement");  
      }
      else {
        AudioSource.PlayClipAtPoint(highScore, Camera.main.transform.position, 0.75f);
      }
    }
  }

  /////////////////////
  // Reset flag wave
  //
  void ResetFlagWave() {
    // Clearing the wave bool lets the animator leave the wave state.
    anim.SetBool("wave", false);
  }
}
