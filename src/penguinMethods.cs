/*
 * Drives a single board penguin through a state machine of Idle, Moving, Selected and Dying that
 * chooses which of three directional meshes is shown and which animations and sounds play.
 * MoveToTile records the start point, end point and duration, then enters Moving. Update
 * interpolates the position until it is within 0.005 of the target in x and z, then switches back
 * to Idle. Any change out of Moving notifies GameManager. When idle the penguin plays random idle
 * animations and blinks on timers, and it turns angry when an adjacent tile holds a penguin with a
 * different owner, also angering that neighbour if it is idle. RemovePenguin enters Dying, which
 * blocks all later state changes, and a coroutine destroys the object after the death duration.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class penguinMethods : MonoBehaviour
{
	public enum PenguinStates
	{
		Idle = 0,
		Moving = 1,
		Selected = 2,
		Dying = 3,
		NumStates = 4
	}
	

	
	public const string kAnimationNameIdle = "idle";
	public const string kAnimationNameIdleHop = "idleHop";
	public const string kAnimationNameIdleImpatient = "idleImpatient";
	public const string kAnimationNameIdleAngry = "idleAngry";
	public const string kAnimationNameIdleBeak = "idleBeak";
	public const string kAnimationNameSelectIdle = "selectIdle";
	public const string kAnimationNameSelectStart = "selectStart";
	public const string kAnimationNameWalk = "walk";
	public const string kAnimationNameDeath = "death";
	public const string kAnimationNameBlinkFront = "Penguin_Blink_Front";
	public const string kAnimationNameBlinkSide = "Penguin_Blink_Side";
	public const float kAnimationCrossFadeDuration = 0.4f;
	
	/// <summary>
	/// A penguin that stays Selected plays the impatient animation after 10 s, then again every
	/// further 10 s.
	/// </summary>
	public const float kSelectedPenguinBoredTime = 10.0f;
	
	/// <summary>
	/// Blink gaps are drawn uniformly from 0.5 to 2 s, and random idle gaps from 0.5 to 3 s.
	/// </summary>
	private const float kAnimationBlinkMaxDelay = 2.0f;
	private const float kAnimationBlinkMinDelay = 0.5f;

	private const float kAnimationRandomIdleMaxDelay = 3.0f;
	private const float kAnimationRandomIdleMinDelay = 0.5f;
	
	/// <summary>
	/// Added to a tile's position to get the point where a penguin stands on it.
	/// </summary>
	public static float kHexObjectZOffset = 0.0f;
	public static float kHexObjectYOffset = 0.4f;
	
	public GameObject PenguinMeshForward;
	public GameObject PenguinMeshSide;
	public GameObject PenguinMeshBack;
	
	public static float kDeathAnimationDelay = 0.2f;
	/// <summary>
	/// The time the dying coroutine waits before notifying GameManager and destroying the object.
	/// </summary>
	public static float kDeathAnimationDuration = 2.0f;
	
	/// <summary>
	/// The one directional mesh currently enabled; it is the forward mesh after Start and after
	/// every move ends.
	/// </summary>
	private GameObject activeMesh;
		
	public GameObject penguinShadow;
	
	public AudioClip SoundDeath1;
	public AudioClip SoundDeath2;		
	public AudioClip SoundPlaced;
	public AudioClip SoundSelected;
	public AudioClip SoundMovementLoop;
	
	/// <summary>
	/// A value of -1 means no movement loop is playing; otherwise it holds the AudioManager ID
	/// needed to stop the loop.
	/// </summary>
	private int movementSoundLoopID = -1;
	
	/// <summary>
	/// Compared between neighbouring penguins to decide whether they become angry.
	/// </summary>
	public int ownedBy;
	
	/// <summary>
	/// Grid coordinates used to look up the current tile.
	/// </summary>
	public int onRow;
	public int onCol;
	
	/// <summary>
	/// World units per second; MoveToTile divides the distance by this value to get the move
	/// duration.
	/// </summary>
	public float speed = 1.0f;

	/// <summary>
	/// When true, blinking is suppressed, and the next random idle slot is spent letting the angry
	/// animation play.
	/// </summary>
	private bool angry = false;
	
	/// <summary>
	/// NumStates until Start, so the first Idle runs its transition and an unplaced penguin is not
	/// taken for an idle one.
	/// </summary>
	private PenguinStates currentState = PenguinStates.NumStates;
	/// <summary>
	/// The setter calls ChangeStateTo only when the state differs, so repeating Selected does not
	/// restart the select animation; internal transitions call ChangeStateTo directly.
	/// </summary>
	public PenguinStates CurrentState {
		get {
			return currentState;
		}
		set {
			if (value != currentState) {
				ChangeStateTo(value);
			}
		}
	}
	
	private Vector3 endPoint;
	private Vector3 startPoint;
	private float startTime;
	private float timeLength;
	
	private float blinkLastTimestamp = 0;
	/// <summary>
	/// Blinks fire once Time.time passes this value; setting it to the current time makes a blink
	/// happen on the next eligible frame.
	/// </summary>
	private float blinkNextTimestamp = 0;
	
	private float randomIdleLastTimestamp = 0;
	private float randomIdleNextTimestamp = 0;
	
	private float selectedTimestamp = 0;
	
	// Use this for initialization
	void Start () {
		activeMesh = PenguinMeshForward;
		
		SetupBlinks();

		// back and sides are only used when moving so turn them off 
		PenguinMeshBack.SetActive(false);
		PenguinMeshSide.SetActive(false);
		
		AudioManager.Instance.PlayAudioOneShot(SoundPlaced);
		
		// Because currentState starts at NumStates, this runs the full Idle transition, including
		// handleAngry, which needs onRow and onCol to be set already.
		CurrentState = PenguinStates.Idle;
	}
	
	// Update is called once per frame
	void Update () {
		if (currentState == PenguinStates.Moving) {
			// The fraction is the elapsed time over the move length. For example, distance 2 at
			// speed 1 gives 2 s, so after 1 s the penguin is halfway; Lerp clamps the fraction at
			// 1.
			transform.position = Vector3.Lerp(startPoint, endPoint, (Time.time - startTime) / timeLength);
			float xDiff = Mathf.Abs(transform.position.x - endPoint.x);
			float zDiff = Mathf.Abs(transform.position.z - endPoint.z);
			
			// Only x and z are compared; y is not checked.
			if (zDiff < 0.005 && xDiff < 0.005) { // essentially made it to destination, stop moving
				transform.position = endPoint;
				ChangeStateTo(PenguinStates.Idle);
			}
		}
		else if (currentState == PenguinStates.Idle) {
			UpdateRandomIdle();
		}
		else {
			// Resetting the timestamp makes the impatient animation repeat every 10 s rather than
			// every frame.
			if (currentState == PenguinStates.Selected) {
				if (Time.time - selectedTimestamp > kSelectedPenguinBoredTime) {
					selectedTimestamp = Time.time;
					UpdateImpatientPenguin();
				}
			}
		}
		
		if (!angry) {
			UpdateBlink();
		}
	}
	
	public GameObject GetCurrentTile () {
		return HelperMethods.GetTileForPos(onRow, onCol);
	}
	
	/// <summary>
	/// Distance is measured in the x-z plane only. For example, a move from (0, 0.4, 0) to a tile
	/// at (3, 0, 4) gives an endPoint of (3, 0.4, 4), a distance of 5 and 5 s at speed 1. A z
	/// change under 0.01 selects the side mesh, flipped to -1 in x when moving right. Increasing z
	/// selects the back mesh, flipped when moving right. Decreasing z selects the forward mesh,
	/// flipped when moving left.
	/// </summary>
	public void MoveToTile (GameObject tileDestination) {
		// need to start and end at the hex at height 1, so find it
		startPoint = transform.position;
		endPoint = new Vector3(tileDestination.transform.position.x, tileDestination.transform.position.y + kHexObjectYOffset, tileDestination.transform.position.z + kHexObjectZOffset);

		float distance = Mathf.Sqrt(Mathf.Pow(Mathf.Abs(endPoint.x - startPoint.x), 2) + Mathf.Pow(Mathf.Abs(endPoint.z - startPoint.z), 2));
		timeLength = distance / speed;
		
		activeMesh.SetActive(false);
		if (Mathf.Abs(endPoint.z - startPoint.z) < 0.01f) {
			activeMesh = PenguinMeshSide;
			
			blinkNextTimestamp = Time.time;
			
			if (endPoint.x > startPoint.x) {
				activeMesh.transform.localScale = new Vector3(-1, 1, 1);
			}
			else {
				activeMesh.transform.localScale = new Vector3(1, 1, 1);
			}
		}
		else {
			if (endPoint.z > startPoint.z) {
				activeMesh = PenguinMeshBack;
				if (endPoint.x > startPoint.x) {
					activeMesh.transform.localScale = new Vector3(-1, 1, 1);
				}
				else {
					activeMesh.transform.localScale = new Vector3(1, 1, 1);
				}
			}
			else if (endPoint.z < startPoint.z) {
				activeMesh = PenguinMeshForward;
				if (endPoint.x > startPoint.x) {
					activeMesh.transform.localScale = new Vector3(1, 1, 1);
				}
				else {
					activeMesh.transform.localScale = new Vector3(-1, 1, 1);
				}
			}
		}
		activeMesh.SetActive(true);

		startTime = Time.time;
		ChangeStateTo(PenguinStates.Moving);
	}
	
	/// <summary>
	/// Each blink clip is put on layer 2 and mixed only into an eye bone, so it plays over body
	/// animations. A random start time keeps penguins from blinking in step.
	/// </summary>
	private void SetupBlinks () {
		Transform penguinSideEyeOpen = PenguinMeshSide.transform.FindChild("s_mover/s_eye_open");
		PenguinMeshSide.GetComponent<Animation>()[kAnimationNameBlinkSide].AddMixingTransform(penguinSideEyeOpen);
		PenguinMeshSide.GetComponent<Animation>()[kAnimationNameBlinkSide].layer = 2;
		PenguinMeshSide.GetComponent<Animation>()[kAnimationNameBlinkSide].time = Random.Range(0.0f, PenguinMeshSide.GetComponent<Animation>()[kAnimationNameBlinkSide].length);
		
		Transform penguinFrontLowerLid = PenguinMeshForward.transform.FindChild("f_mover/f_eye_lowerlid");
		PenguinMeshForward.GetComponent<Animation>()[kAnimationNameBlinkFront].AddMixingTransform(penguinFrontLowerLid);
		PenguinMeshForward.GetComponent<Animation>()[kAnimationNameBlinkFront].layer = 2;
		PenguinMeshForward.GetComponent<Animation>()[kAnimationNameBlinkFront].time = Random.Range(0.0f, PenguinMeshForward.GetComponent<Animation>()[kAnimationNameBlinkFront].length);
		
		blinkNextTimestamp = Time.time;
	}
	
	/// <summary>
	/// Jumping each blink clip to its end stops a blink that is already under way.
	/// </summary>
	private void StopBlinks () {
		PenguinMeshSide.GetComponent<Animation>()[kAnimationNameBlinkSide].time =  PenguinMeshSide.GetComponent<Animation>()[kAnimationNameBlinkSide].length;
		PenguinMeshForward.GetComponent<Animation>()[kAnimationNameBlinkFront].time =  PenguinMeshForward.GetComponent<Animation>()[kAnimationNameBlinkFront].length;
	}
	
	/// <summary>
	/// The forward mesh blinks only while Idle and uses Play. The side mesh, which is shown while
	/// moving, uses Blend so the walk is not interrupted.
	/// </summary>
	private void UpdateBlink () {
		if (activeMesh == PenguinMeshForward && currentState == PenguinStates.Idle) {
			if (blinkNextTimestamp < Time.time) {
				PenguinMeshForward.GetComponent<Animation>().Play(kAnimationNameBlinkFront);
				blinkNextTimestamp = Time.time + Random.Range(kAnimationBlinkMinDelay, kAnimationBlinkMaxDelay);
			}
		}
		else if (activeMesh == PenguinMeshSide) {
			if (blinkNextTimestamp < Time.time) {
				PenguinMeshSide.GetComponent<Animation>().Blend(kAnimationNameBlinkSide);
				blinkNextTimestamp = Time.time + Random.Range(kAnimationBlinkMinDelay, kAnimationBlinkMaxDelay);
			}
		}
	}
	
	private void UpdateImpatientPenguin () {
		activeMesh.GetComponent<Animation>().CrossFade(kAnimationNameIdleImpatient);
	}
	
	/// <summary>
	/// When angry, the flag is cleared and the next idle is postponed by Random.Range(1, 3), whose
	/// integer form yields 1 or 2 s. Otherwise a hop or beak animation cross-fades in, the plain
	/// idle is queued after it, and the next slot is 0.5 to 3 s away.
	/// </summary>
	private void UpdateRandomIdle () {
		if (currentState == PenguinStates.Idle) {
			if (randomIdleNextTimestamp < Time.time) {
				if (angry) { //the angry animation gets priority over random so that the penguin will always be angry when there is an enemy adjacent to it (posturing)
					angry = false;	//but to avoid endless looping, the penguin is not forced to be angry again
					randomIdleNextTimestamp = Time.time + Random.Range(1, 3); //"wait" to allow the anger animation to play
				}
				else {
					PenguinMeshForward.GetComponent<Animation>().CrossFade(pickIdleAnimation());
					PenguinMeshForward.GetComponent<Animation>().PlayQueued(kAnimationNameIdle);
					randomIdleNextTimestamp = Time.time + Random.Range(kAnimationRandomIdleMinDelay, kAnimationRandomIdleMaxDelay); //the "wait" is sameish to any other animation
				}
			}
		}
	}
	
	/// <summary>
	/// Setting Dying stops any movement loop first; after that, ChangeStateTo ignores every
	/// request, so the death animation cannot be replaced by another state.
	/// </summary>
	public void RemovePenguin () {
		CurrentState = PenguinStates.Dying;
		
		StopBlinks();
		
		penguinShadow.SetActive(false);
		
		activeMesh.GetComponent<Animation>().Stop(kAnimationNameBlinkFront);
		activeMesh.GetComponent<Animation>().Play(kAnimationNameDeath);
		
		// play a sound for falling into the water
		if (Random.Range(0, 100) % 2 == 0) {
			AudioManager.Instance.PlayAudioOneShot(SoundDeath1);
		}
		else {
			AudioManager.Instance.PlayAudioOneShot(SoundDeath2);
		}

		StartCoroutine("OnPenguinDoneDying");
	}
	
	/// <summary>
	/// Dying is terminal: once it is reached, every call returns immediately.
	/// </summary>
	private void ChangeStateTo (PenguinStates newState) {
		
		if (currentState == PenguinStates.Dying) {
			return;
		}
		
		switch (newState) {
			case PenguinStates.Idle:
				// Leaving Moving swaps back to the forward mesh but keeps the last x scale, so the
				// penguin keeps facing the way it walked.
				if (currentState == PenguinStates.Moving) {
					// stop moving animation, really just swapping back to the main forward facing mesh
					
					if (movementSoundLoopID >= 0) {
						AudioManager.Instance.StopAudioLooping(movementSoundLoopID);
						movementSoundLoopID = -1;
					}
					
					Vector3 facingScale = activeMesh.transform.localScale;
					activeMesh.GetComponent<Animation>().Stop();
					activeMesh.SetActive(false);
					activeMesh = PenguinMeshForward;
					activeMesh.SetActive(true);
					activeMesh.transform.localScale = facingScale;
				}
				
				// handleAngry also angers idle enemy neighbours, so both penguins posture at once.
				if (handleAngry()) {
					activeMesh.GetComponent<Animation>().CrossFade(kAnimationNameIdleAngry);
				}
				else {
					activeMesh.GetComponent<Animation>().Play(kAnimationNameIdle);
				}
				
				blinkNextTimestamp = Time.time;
				break;
			case PenguinStates.Moving:
				
				if (movementSoundLoopID > 0) {
					AudioManager.Instance.StopAudioLooping(movementSoundLoopID);
				}
				
				AudioManager.Instance.StopAudioLooping(movementSoundLoopID);
				// The new loop ID is stored so that a later Idle or Dying transition can stop the
				// loop.
				movementSoundLoopID = AudioManager.Instance.PlayAudioLooping(SoundMovementLoop);
				
				// animate movement
				activeMesh.GetComponent<Animation>().Play(kAnimationNameWalk);
				break;
			case PenguinStates.Selected:
				selectedTimestamp = Time.time;
				AudioManager.Instance.PlayAudioOneShot(SoundSelected);
				
				activeMesh.GetComponent<Animation>().Play(kAnimationNameSelectStart);
				activeMesh.GetComponent<Animation>().PlayQueued(kAnimationNameSelectIdle);
				break;
			case PenguinStates.Dying:
				if (movementSoundLoopID >= 0) {
					AudioManager.Instance.StopAudioLooping(movementSoundLoopID);
					movementSoundLoopID = -1;
				}
				
				activeMesh.GetComponent<Animation>().Play(kAnimationNameIdle);
				break;
		}
		
		// currentState is updated before GameManager is notified, so GameManager already sees the
		// new state; this holds for every exit from Moving.
		if (currentState == PenguinStates.Moving) {
			currentState = newState;
			GameManager.SelectedPenguinDoneMoving();
		}
		else {
			currentState = newState;
		}
	}
	
	/// <summary>
	/// Clears and then recomputes this penguin's angry flag. It returns true if any adjacent
	/// penguin has a different owner, and it sets angry on such neighbours and cross-fades them
	/// only when they are Idle.
	/// </summary>
	private bool handleAngry () {
		// see if we have an adjacent tile to fight on
		angry = false;
		List<tileMethods> adjTiles = HelperMethods.TileNeighbors(GetCurrentTile().GetComponent<tileMethods>());
		foreach (tileMethods tm in adjTiles) {
			if (tm.hasPenguin) {
				penguinMethods pm = HelperMethods.getPenguinForTile(tm);
				if (this.ownedBy != pm.ownedBy) {
					angry = true;
					if (pm.currentState == penguinMethods.PenguinStates.Idle) {
						pm.angry = true;
						//no negative direction loops, this doesn't have to be asynchronous
						pm.activeMesh.GetComponent<Animation>().CrossFade(kAnimationNameIdleAngry);
					}
				}
			}
		}
		return angry;
	}
	
	/// <summary>
	/// Random.value below 0.5 picks the hop, otherwise the beak, so each is chosen about half the
	/// time.
	/// </summary>
	private string pickIdleAnimation() {
		float rando = Random.value;
		if (rando < 0.5f) {
			return kAnimationNameIdleHop;
		}
		else {
			return kAnimationNameIdleBeak;
		}
	}
	
	/// <summary>
	/// Waits the full death duration, tells GameManager the penguin is gone, then destroys the
	/// whole GameObject.
	/// </summary>
	private IEnumerator OnPenguinDoneDying () {
		yield return new WaitForSeconds(kDeathAnimationDuration);
		
		GameManager.PenguinDoneDying();
		
		Destroy(this.gameObject);
	}
}
