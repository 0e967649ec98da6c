/*
 * Whenever a body with a Rigidbody2D stops touching this object, it pushes that body upward with a
 * force of 1000.
 */
using UnityEngine;

public class Turtle : MonoBehaviour {

  /////////////////////
  // The Start function is called before the first frame update
  //
  void Start() {}

  /////////////////////
  // The Update function is called every frame
  //
  void Update() {}

  /////////////////////
  // Called when this object collides with something
  //
  void OnCollisionExit2D(Collision2D coll) {
    // Bodies without a Rigidbody2D are ignored.
    if(coll.gameObject.GetComponent<Rigidbody2D>() != null) {
      coll.gameObject.GetComponent<Rigidbody2D>().AddForce(Vector2.up * 1000f);
    }
  }
}
