/*
 * Makes a pickup fly toward the upper-right score corner once the player catches it or taps it,
 * shrinking it as it gets close, then counts it, hides it and destroys it ten seconds later.
 * OnTriggerEnter2D and TriggerCollect both set collected, parent the object to the main camera and
 * give it a first push. From then on, FixedUpdate pulls it toward the corner on every physics step
 * and adds it to the score exactly once. Score is looked up at Start among objects tagged
 * SceneScripts, and TriggerCollect does nothing while score is null.
 */
using UnityEngine;

public class Starfish : MonoBehaviour {
  [Header("Audio clips")]
  public AudioClip pickup;
  public AudioClip flyby;

  public Score score;
  public ParticleSystem starParticles;
  public ParticleSystem glitterParticles;
  public CollectibleType type;

  bool collected;
  bool counted;

  float originalScale;
  float starfishScale;
  Vector2 starfishTarget;

  AudioSource auSo;

  /////////////////////
  // The Start function is called before the first frame update
  //
  void Start() {
    // Every tagged object is visited and the Score found on the last one wins. If nothing is
    // tagged, score keeps whatever value was assigned in the inspector.
    GameObject[] sceneScripts = GameObject.FindGameObjectsWithTag("SceneScripts");
    foreach(GameObject go in sceneScripts) {
      score = go.GetComponent<Score>();
    }
    
    // The target is in screen pixels: 1/11 of the width in from the right and 1/9 of the height
    // down from the top. On an 1100x900 screen it is (1000, 800). FixedUpdate converts it to world
    // space on every step, so it follows the camera's current position.
    starfishTarget = new Vector2(Screen.width - Screen.width / 11f, Screen.height - Screen.height / 9f);
    starParticles.GetComponent<Renderer>().sortingLayerName = "Stuff";
    starParticles.GetComponent<Renderer>().sortingOrder = 20;

    // Only the x scale is stored, and the shrink in FixedUpdate applies it to both x and y.
    originalScale = transform.localScale.x;

    auSo = GetComponent<AudioSource>();
  }

  /////////////////////
  // The FixedUpdate function is called every fixed framerate frame, if the MonoBehaviour is enabled.
  //
  void FixedUpdate() {
    if(collected) {
      Vector2 sft = Camera.main.ScreenToWorldPoint(starfishTarget);

      // Beyond 7.5 world units the pickup keeps being pushed and scaled. Within that distance it
      // is counted once, and after that only its audio fades.
      float d = Vector2.Distance(sft, transform.position);
      if(d > 7.5f) {
        transform.GetComponent<Rigidbody2D>().AddForce((sft - (Vector2)transform.position) * 0.5f);

        // Lerp clamps its fraction, so the scale runs from 0.1 at distance 0 up to 1.5 times the
        // original scale at 50 units or more. With an original scale of 1 and d=25, the scale is
        // 0.1+0.5*1.4=0.8.
        float newscale = Mathf.Lerp(0.1f, starfishScale, d/50f);
        transform.localScale = new Vector3(newscale, newscale, transform.localScale.z);
      }
      else {
        if(!counted) {
          starParticles.Stop();

          switch(type) {
            case CollectibleType.pearl:
              glitterParticles.Stop();
              glitterParticles.Clear();
              break;
            case CollectibleType.starfish:
              break;
          }

          score.UpdateStarfishCount(true);
          // The counted flag keeps the score from being added again on later steps while the
          // object stays near the target.
          counted = true;
          GetComponent<SpriteRenderer>().enabled = false;
          // The hidden object lives ten more seconds. During that time the else branch lowers the
          // volume by 0.1 per step, so full volume reaches silence in about ten steps.
          Invoke("Kill", 10f);
        }
        else {
          auSo.volume -= 0.1f;
        }
      }
    }
  }

  /////////////////////
  // Kill this object
  //
  void Kill() {
    Destroy(gameObject);
  }

  /////////////////////
  // Called when the player taps the pickup
  //
  public void TriggerCollect() {
    if(score != null && !collected) {
      auSo.PlayOneShot(pickup);
      auSo.PlayOneShot(flyby, 0.6f);

      transform.parent = Camera.main.transform;
      if(glitterParticles != null) {
        glitterParticles.Stop();
      }
      starParticles.Play();
      collected = true;

      starfishScale = originalScale * 1.5f;
      // The random push makes the y range 1.5 times wider than the x range.
      transform.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-20f, 20f), Random.Range(-20f, 20f) * 1.5f));

      // Pearl colour is told apart by the name Unity gives a clone. An object that was not cloned,
      // or was renamed, matches no case and only gets PearlCollected.
      switch(gameObject.name) {
        case "brownPearl(Clone)":
          score.brownPearlCollected();
          break;
        case "redPearl(Clone)":
          score.redPearlCollected();
          break;
        case "greenPearl(Clone)":
          score.greenPearlCollected();
          break;
        case "bluePearl(Clone)":
          score.bluePearlCollected();
          break;
        case "blackPearl(Clone)":
          score.blackPearlCollected();
          break;
      }

      score.PearlCollected();
    }
  }

  /////////////////////
  // Called when the player catches the pickup
  //
  void OnTriggerEnter2D(Collider2D other) {
    if(other.tag == "Player") {
      if(!collected) {
        auSo.PlayOneShot(pickup);
        auSo.PlayOneShot(flyby, 0.6f);

        transform.parent = Camera.main.transform;
        starParticles.Play();
        collected = true;

        starfishScale = originalScale * 1.5f;
        // The push is opposite to the velocity of the catching collider's parent, with y weighted
        // by 1.5 and the whole scaled by 25. That parent must have a Rigidbody2D.
        transform.GetComponent<Rigidbody2D>().AddForce(new Vector2(other.transform.parent.GetComponent<Rigidbody2D>().velocity.x,
          other.transform.parent.GetComponent<Rigidbody2D>().velocity.y * 1.5f) * -25f);

        score.StarfishCollected();
      }
    }
  }
}
