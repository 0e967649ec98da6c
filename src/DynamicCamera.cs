/*
 * Drives the main orthographic camera on each physics step. The zoom widens with the slingshot
 * stretch while the player drags and eases back afterward. The position eases toward finalTarget,
 * which follows the moving player, a mouse-drag scroll point, or, in the Pachinko scene, a timed
 * tour of fixed targets. ScrollWithMouse and FixedUpdate share targetPlayerScroll,
 * priorityMovement and lastScrollTimeStamp. A recent scroll holds off player following for
 * returnBackToMovementDelay seconds. The tour starts with StartPachinkoCamera, then moves on
 * through SetNextPachinkoTarget until the GUI is shown and normal following resumes. Screenshake
 * decays each step and is passed to the animator.
 */
using UnityEngine;

public class DynamicCamera : MonoBehaviour
{
	//following external game objects
	public GameObject player;
	public GameObject EOWCollider;
	public GUIEvents guiEvents;

	//how much to go back from the player when slowed down
	public float restingPlayerXOffsetRatio = 0.3f;
	//time to return what what was predicted after a slowdown
	public float returnBackToMovementDelay = 2f;
	//amount of prediction priority gained per second
	public float movementPriorityGain = 1f;
	//amount of resting priority gained per second
	public float restingPriorityGain = 2f;
	//to normalize the mouse movement negative for this scene
	public float cameraSlowDown = 15f;
	//camera damping smoothing
	public float xSmooth = 0.8f;
	public float ySmooth = 0.8f;
	//delay to click for movement to prevent the camera to jump on fling mouse up
	public float scrollStartDelay = 0.2f;
	//zoom
	public float minZoom = 30f;
	public float maxZoom = 50f;
	public float currentZoom = 30f;
	public float targetZoom = 30f;
	public float screenshake;
	public StretchPercentage sp;

	//pachinko camera
	public Transform pachinkoTarget1;
	public Transform pachinkoTarget2;
	public Transform pachinkoTarget3;
	public Transform pachinkoTarget4;
	/// <summary>
	/// Tour progress. Each flag is set when the camera arrives near that target, and this decides
	/// the next target.
	/// </summary>
	private bool pt1Visited;
	private bool pt2Visited;
	private bool pt4Visited;

	//private stuff
	private Animator anim;
	private SceneMode currentMode;
	private bool autoTarget;
	private bool pachinkoTargets;
	private float priorityMovement;
	private float lastScrollTimeStamp;
	/// <summary>
	/// The point the camera eases toward on each step.
	/// </summary>
	private Vector2 finalTarget;
	private Vector2 targetMovement;
	private Vector2 targetPlayerScroll;
	private float beginScrollCameraX;
	private float beginScrollCameraY;
	private float beginScrollMouseX;
	private float beginScrollMouseY;
	private bool mouseDown;
	private bool scrollAttempt;
	private float scrollStartedTimestamp;
	/// <summary>
	/// Starts true, so the scroll target drives the camera until the player first moves fast.
	/// </summary>
	private bool scrolledAfterMovementStop = true;

	// Use this for initialization
	void Start ()
	{
		anim = GetComponent<Animator> ();
		// In the Pachinko scene, player following stays off and the tour starts after 1 second.
		if (Application.loadedLevelName == "Pachinko") {
			currentMode = SceneMode.Pachinko;
			autoTarget = false;
			Invoke ("StartPachinkoCamera", 1);
		} else {
			currentMode = SceneMode.Regular;
			autoTarget = true;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{

	}


	void FixedUpdate ()
	{
		if (player != null && player.GetComponent<FlingMovement> ().dragStarted) {
			// While dragging, the zoom only grows. A stretch of 80 gives (80 − 30) / 100 = 0.5, so
			// zoom is 40 between 30 and 50. Without a drag, it shrinks 0.5 per step down to
			// minZoom.
			targetZoom = Mathf.Max (targetZoom, Mathf.Lerp (minZoom, maxZoom, Mathf.Clamp ((sp.stretchPercentage - 30f) / 100f, 0f, 1f)));
		} else if (targetZoom > minZoom) {
			targetZoom -= 0.5f;
		} else
			targetZoom = minZoom;

		// Zooming in eases 5% of the gap per step, and zooming out eases 7%.
		if (currentZoom > targetZoom) {
			currentZoom = Mathf.Lerp (currentZoom, targetZoom, 0.05f);
		}
		if (currentZoom < targetZoom)
			currentZoom = Mathf.Lerp (currentZoom, targetZoom, 0.07f);

		Camera.main.orthographicSize = currentZoom;
		if (autoTarget && player != null) {
			targetMovement = player.transform.position;
			// Above speed 5, the camera follows the player, unless a scroll happened within
			// returnBackToMovementDelay seconds.
			if (player.GetComponent<Rigidbody2D> ().velocity.magnitude > 5) {
				scrolledAfterMovementStop = false;
				if (Time.time >= returnBackToMovementDelay + lastScrollTimeStamp) {
					// Follow priority ramps up from 0 by movementPriorityGain per second, capped
					// at 1. It sets how strongly finalTarget is pulled toward the player on each
					// step.
					priorityMovement = Mathf.Min (1, priorityMovement + movementPriorityGain * Time.deltaTime);
					finalTarget.x = Mathf.Lerp (finalTarget.x, targetMovement.x, priorityMovement);
					finalTarget.y = Mathf.Lerp (finalTarget.y, targetMovement.y, priorityMovement);
				} else {
					priorityMovement = 0;
					finalTarget = targetPlayerScroll;
				}
			} else {
				// Once the player slows down, the camera stays where it is until the mouse is
				// pressed. After that, it follows the scroll target.
				priorityMovement = 0;
				if (mouseDown &&!scrolledAfterMovementStop) {
					scrolledAfterMovementStop = true;
				}
				if (scrolledAfterMovementStop)
					finalTarget = targetPlayerScroll;
			}

		}

		// Within 10 units of a tour target, with no step pending, the target is marked visited and
		// the next one is set 1 second later. The IsInvoking check keeps it from scheduling twice.
		if (pachinkoTargets && Vector2.Distance (transform.position, finalTarget) < 10 && !IsInvoking ("SetNextPachinkoTarget")) {
			if (finalTarget == (Vector2)pachinkoTarget1.position) {
				pt1Visited = true;
			} else if (finalTarget == (Vector2)pachinkoTarget2.position) {
				pt2Visited = true;
			} else if (finalTarget == (Vector2)pachinkoTarget4.position) {
				pt4Visited = true;
			}
			Invoke ("SetNextPachinkoTarget", 1);
		}


		if (autoTarget || pachinkoTargets) {
			float smoothX, smoothY;
			// The tour moves more slowly: x eases at a third of the normal rate and y at half.
			if (pachinkoTargets) {
				smoothX = xSmooth / 3f;
				smoothY = ySmooth / 2f;
			} else {
				smoothX = xSmooth;
				smoothY = ySmooth;
			}

			// Lerp by rate times step time. With xSmooth 0.8 and a 0.02 s step, the camera covers
			// 1.6% of the gap on each step.
			float newX = Mathf.Lerp (transform.position.x, finalTarget.x, smoothX * Time.deltaTime);
			float newY = Mathf.Lerp (transform.position.y, finalTarget.y, smoothY * Time.deltaTime);
			float horzExtent;
		
			// Half the visible width: orthographic size times the aspect ratio.
			horzExtent = Camera.main.orthographicSize * Screen.width / Screen.height;

			if (currentMode == SceneMode.Regular) {
				// Calculate the x position of the camera given the bounds.
				float minX = EOWCollider.transform.position.x + EOWCollider.GetComponent<BoxCollider2D> ().size.x / 2 + horzExtent;
				// The left edge of view is kept just past the end-of-world collider's right side,
				// with a range of 200 units. The range shrinks by 50 while the player's x is below
				// 50.
				float maxX = minX + 200;

				if (player != null) {
					if (player.transform.position.x < 50) {
						maxX -= 50;
					}
				}

				newX = Mathf.Clamp (newX, minX, maxX);
				// Vertically, the camera stays within 35 units of the player.
				if (player != null)
					newY = Mathf.Clamp (newY, player.transform.position.y - 35, player.transform.position.y + 35);
			}
		
		

			transform.position = new Vector3 (newX, newY, transform.position.z);
		}

		// Shake falls 0.0075 per step, so a shake of 0.3 fades out in 40 steps.
		if (screenshake > 0)
			screenshake = Mathf.Max (0, screenshake - 0.0075f);
		anim.SetFloat ("Shake", screenshake);
	}

	/// <summary>
	/// Moves the scroll target onto the player, so the slow-movement branch recentres there.
	/// </summary>
	void ResetTargetOnPlayer ()
	{
		targetPlayerScroll = player.transform.position;
	}

	void StartPachinkoCamera ()
	{
		pachinkoTargets = true;
		SetNextPachinkoTarget ();
	}

	/// <summary>
	/// The tour visits targets 1, 2 and 4 in that order. When all are done, it shows the pachinko
	/// GUI and hands control back to player following.
	/// </summary>
	void SetNextPachinkoTarget ()
	{
		if (!pt1Visited)
			finalTarget = pachinkoTarget1.position;
		else if (!pt2Visited)
			finalTarget = pachinkoTarget2.position;
		else if (!pt4Visited)
			finalTarget = pachinkoTarget4.position;
		else {
			guiEvents.DisplayPachinkoGUI ();
			pachinkoTargets = false;
			autoTarget = true;
		}
	}

	public void DetachFromPlayer ()
	{
		autoTarget = false;
	}

	void ScrollWithMouse ()
	{

		// Scrolling is ignored while a fling drag is in progress, and while the pachinko GUI is
		// locked.
		if (player.GetComponent<FlingMovement> () != null && !player.GetComponent<FlingMovement> ().dragStarted) {
			if (Input.GetAxis ("Fire1") == 1 && !guiEvents.pachinkoLocked) {

				// On the first frame of a press, the camera and mouse positions are recorded as
				// the base for the drag.
				if (!scrollAttempt) {
					scrollAttempt = true;
					scrollStartedTimestamp = Time.time;
					beginScrollCameraX = transform.position.x;
					beginScrollCameraY = transform.position.y;
					beginScrollMouseX = Input.mousePosition.x;
					beginScrollMouseY = Input.mousePosition.y;
				}
				// Waiting scrollStartDelay keeps the camera from jumping when the mouse is
				// released after a fling.
				if (Time.time >= scrollStartedTimestamp + scrollStartDelay) {
					if (!mouseDown) {
						mouseDown = true;
					}
					priorityMovement = 0;
					// The camera moves opposite to the mouse, scaled down. Moving the mouse 150 px
					// left with cameraSlowDown 15 shifts the target 10 units right.
					targetPlayerScroll = new Vector3 (beginScrollCameraX + (beginScrollMouseX - Input.mousePosition.x) / cameraSlowDown, beginScrollCameraY + (beginScrollMouseY - Input.mousePosition.y) / cameraSlowDown, transform.position.z);
					lastScrollTimeStamp = Time.time;
				}
			} else {
				// Releasing the button ends the attempt, so the next press records a fresh base.
				scrollAttempt = false;
				mouseDown = false;
			}
		}
	}
}
