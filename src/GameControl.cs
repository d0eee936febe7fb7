/*
 * Runs one puzzle scene. Start shuffles the pieces into a vertical column in a side tray seen by
 * m_puzzleCamera, narrows the main camera's viewport to leave room for that tray, and shifts the
 * slots and background right to match. FingerGestures events, hooked up in OnEnable, let the first
 * finger pick up and drag pieces, press actors while a sequence plays, or drag a slider arrow;
 * releasing the arrow near its target loads scene 0. m_heldPuzzlePiece and m_sliderState decide
 * which branch a drag or release takes. PiecePlaced counts pieces down and, on the last one, hides
 * the puzzle, plays every actor's sequence and pans the main camera to full width.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;

[System.Serializable]
public class GameControl : MonoBehaviour {
	/// <summary>
	/// Picks whether the primary actor's Init runs before or after the camera is told to follow it
	/// at the end of Start.
	/// </summary>
	public bool m_startActorBeforeSettingCamera = true;

	public ActorController[] m_actors;
	public ActorController m_primaryActor;

	public Camera m_puzzleCamera;

	public PuzzlePiece[] m_puzzlePieces;

	public Transform m_puzzleSide;

	public GameObject m_puzzleBackground;

	public ParticleEmitter m_piecePlacedEffectEmitter;
	/// <summary>
	/// Cached in Awake from m_piecePlacedEffectEmitter.
	/// </summary>
	[HideInInspector]
	public Transform m_piecePlacedEffectTransform;

	public Transform m_sliderBackArrow;
	public MeshRenderer m_sliderBackArrowTarget;
	public MeshRenderer m_sliderBackArrowTray;
	public GameObject m_sliderBackgroundDarken;

	[HideInInspector]
	public float m_pixelScale = 1;
	[HideInInspector]
	public float m_pixelSlotTolerance = 48;

	//sounds
	public AudioClip m_pieceMissedClip;
	public AudioClip m_piecePlacedWoodClip;
	public AudioClip m_piecePlacedSparkleClip;
	public AudioClip m_piecePickedUpClip;
	public AudioClip m_exitViaSliderClip;

	public AudioWrapper m_audioWrapper;
	public BackgroundAudioWrapper m_backgroundAudioWrapper;

	[HideInInspector]
	public AudioSource m_audioSource;

	//private members
	PuzzlePiece m_heldPuzzlePiece;

	/// <summary>
	/// Hidden goes to Dragging when the arrow is touched. Dragging goes to Displayed when the arrow
	/// is released away from its target. Displayed goes back to Hidden through HideSlider when the
	/// touch misses or lands on a piece.
	/// </summary>
	SliderState m_sliderState = SliderState.Hidden;
	/// <summary>
	/// Screen-x gap between the finger and the arrow at grab time, subtracted while dragging so the
	/// arrow does not jump under the finger.
	/// </summary>
	float m_sliderDragOffset;
	Transform m_sliderBackArrowTargetTransform;

	MeshRenderer m_sliderBackArrowRenderer;

	Vector3 m_originalSliderBackArrowPosition;
	/// <summary>
	/// True while TweenSliderBackArrow runs; OnFingerDown ignores touches on the arrow until it
	/// ends.
	/// </summary>
	bool m_tweeningSliderArrow;
	/// <summary>
	/// Starts as pixels; Start turns it into world units (times m_pixelScale) and divides it by
	/// DpiScale.
	/// </summary>
	float m_sliderBackArrowTolerance = 20;

	int m_piecesRemaining;

	//static members
	static int s_puzzlePieceLayer = 8;
	static int s_sliderBackArrowLayer = 10;
	static int s_actorColliderLayer = 12;
	/// <summary>
	/// One bit per layer, e.g. layer 8 gives 256, so masks can be OR'd for a single raycast.
	/// </summary>
	static int s_puzzlePieceMask = 1 << s_puzzlePieceLayer;
	static int s_sliderBackArrowMask = 1 << s_sliderBackArrowLayer;
	static int s_actorColliderMask = 1 << s_actorColliderLayer;

	static Vector3 s_landscapePosition = Vector3.zero;
	static Vector3 s_actorsPosition = Vector3.zero;

	public static GameControl s_instance;

	/// <summary>
	/// Z depths: the grabbed arrow uses 2 and HideSlider pushes it back to s_inactivePieceDepth.
	/// </summary>
	public static float s_activeSliderArrowDepth = 2;
	public static float s_effectDepth = 5;
	public static float s_activePieceDepth = 7;
	public static float s_inactivePieceDepth = 8;

	/// <summary>
	/// World units; the tray is twice this wide, so 200 units, which is 200 pixels only when
	/// m_pixelScale is 1.
	/// </summary>
	public static float s_halfPuzzleSideWidth = 100;

	/// <summary>
	/// Caches components used by the input handlers and publishes this object as s_instance.
	/// </summary>
	public void Awake() {
		m_piecePlacedEffectTransform = m_piecePlacedEffectEmitter.transform;

		m_sliderBackArrowTargetTransform = m_sliderBackArrowTarget.transform;
		m_sliderBackArrowRenderer = (MeshRenderer) m_sliderBackArrow.GetComponent (typeof(MeshRenderer));
		
		m_audioSource = (AudioSource) GetComponent (typeof(AudioSource));
		
		s_instance = this;
	}

	public void Start() {
		m_piecesRemaining = m_puzzlePieces.Length;
		
		//first, force the position updating for the slider back arrow
		PositionGUIByWorldPoint sliderBackArrowPositioner = (PositionGUIByWorldPoint) m_sliderBackArrow.GetComponent(typeof(PositionGUIByWorldPoint));
		// ForceStart places the arrow now, so the position read on the next line is its placed
		// one, whatever order the Start methods run in.
		sliderBackArrowPositioner.ForceStart();
		
		m_originalSliderBackArrowPosition = m_sliderBackArrow.position;
		
		//determine the pixel to world transform
		m_pixelScale = (2 * m_puzzleCamera.orthographicSize) / Screen.height;
		
		//need to resize some things for the given resolution
		m_piecePlacedEffectEmitter.minSize *= m_pixelScale;
		// Emitter sizes and speed are scaled by world-units-per-pixel; e.g. orthographicSize 384
		// on a 768-pixel-high screen gives m_pixelScale 1 and leaves them unchanged.
		m_piecePlacedEffectEmitter.maxSize *= m_pixelScale;
		m_piecePlacedEffectEmitter.rndVelocity *= m_pixelScale;
		
		m_sliderBackArrowTolerance *= m_pixelScale;
		
		// The tray width in pixels, 200 at one world unit a pixel; it grows as world units per
		// pixel shrink.
		float puzzleSideWidthPixels = 2 * s_halfPuzzleSideWidth / m_pixelScale;
		
		//now scale the camera
		float aspectScale = puzzleSideWidthPixels / Screen.width;
		// aspectScale is the screen fraction the tray needs: a 200-pixel tray on a 1024-pixel-wide
		// screen gives about 0.195. The main camera's viewport then starts there.
		Rect rect = Camera.main.rect;
		rect.xMin = aspectScale;
		Camera.main.rect = rect;
		
		m_sliderBackArrowTolerance /= DisplayMetrics.DpiScale;
		
		m_pixelSlotTolerance /= DisplayMetrics.DpiScale;
		
		// Turns the main camera's new left margin back into world units and halves it; with the
		// numbers above, 1 * 0.195 * 0.5 * 1024 ≈ 100.
		float halfPuzzleSideWorldWidth = m_pixelScale * Camera.main.rect.xMin * 0.5f *Screen.width;

		// World position of the puzzle camera's top-left viewport corner, the origin for laying
		// out the tray.
		Vector2 topLeft = (Vector2) m_puzzleCamera.ViewportToWorldPoint(Vector3.up);

		Bounds[] bounds = new Bounds[m_puzzlePieces.Length];
		float netWorldHeight = 0;
		Array indexList = new Array();
		// Collects each piece's collider bounds, sums their heights, and builds the list of
		// not-yet-placed indices.
		for(var i = 0; i < m_puzzlePieces.Length; ++i) {
			bounds[i] = m_puzzlePieces[i].collider.bounds;
			netWorldHeight += 2 * bounds[i].extents.y;
			indexList.Push(i);
		}
		
		// Splits the leftover view height into n+1 equal gaps (above, between, below). E.g. a
		// 768-unit view, 568 units of pieces and 4 pieces give 40; if the pieces are taller than
		// the view, the value goes negative and they overlap.
		float padding = (2 * m_puzzleCamera.orthographicSize - netWorldHeight)/ (m_puzzlePieces.Length + 1f);
		float height = topLeft.y - padding;

		for(var i = 0; i < m_puzzlePieces.Length; ++i) {
			//get a random puzzle piece that isn't already positioned
			int index = UnityEngine.Random.Range(0, indexList.length);
			int arrayIndex = (int) indexList[index];
			indexList.RemoveAt(index);
			
			PuzzlePiece pp = m_puzzlePieces[arrayIndex];
			var trans = pp.transform;
			Vector3 position = trans.position;
			position.y = height;
			trans.position = position;

			//position the puzzle piece offscreen, in the UI area
			height -= 2 * bounds[arrayIndex].extents.y + padding;
			
			position = trans.position;
			// Centres the piece in the tray: its position is its top-left corner, half its width
			// left of the tray's middle, measured from the camera's left edge.
			position.x = topLeft.x + s_halfPuzzleSideWidth - bounds[arrayIndex].extents.x;
			trans.position = position;
			
			//store the original position for later use
			pp.m_originalPosition = trans.position;
			
			//now update the puzzle slot into the actual game area
			Vector3 slotPosition = pp.m_puzzleSlot.position;
			// Slots move right by the same amount as the background below, so they stay aligned
			// with the picture in the narrowed game area.
			slotPosition.x = pp.m_puzzleSlot.position.x + halfPuzzleSideWorldWidth;
			pp.m_puzzleSlot.position = slotPosition;
		}
		
		//nudge the puzzle background so it moves into the game area
		Vector3 backgroundPosition = m_puzzleBackground.transform.position;
		backgroundPosition.x = m_puzzleBackground.transform.position.x + halfPuzzleSideWorldWidth;
		m_puzzleBackground.transform.position = backgroundPosition;
		
		//position the camera
		m_primaryActor.SetPrimaryActor(true);
		// The two branches do the same calls; only the order of Init and SetTargetTransform
		// differs.
		if (m_startActorBeforeSettingCamera) {
			m_primaryActor.Init();
			CameraController cc = (CameraController) Camera.main.GetComponent(typeof(CameraController));
			cc.SetTargetTransform(m_primaryActor.transform);
		} else {
			CameraController cc = (CameraController) Camera.main.GetComponent(typeof(CameraController));
			cc.SetTargetTransform(m_primaryActor.transform);
			
			m_primaryActor.Init();
		}
	}
	
	/// <summary>
	/// Does nothing unless started with StartCoroutine; after 0.2 s it starts every actor's
	/// sequence.
	/// </summary>
	public IEnumerator StartSequenceTest() {
		yield return new WaitForSeconds(0.2f);

		for(var i = 0; i < m_actors.Length; ++i) m_actors[i].PlaySequence();
	}
	
	/// <summary>
	/// True when the two values differ by no more than 0.000001, including exact equality.
	/// </summary>
	public static bool FloatsEqual(float val0, float val1) {
		return !(Mathf.Abs(val0 - val1) > 0.000001f);
	}

	/// <summary>
	/// Lerps the arrow's x back to its start position at 4 per second (about a quarter second). The
	/// final snap sets the exact end x after the loop, then clears m_tweeningSliderArrow.
	/// </summary>
	public IEnumerator TweenSliderBackArrow() {
		float lerpT = 0;
		float startX = m_sliderBackArrow.position.x;
		
		while(lerpT < 1) {
			lerpT += 4 * Time.deltaTime;
			Vector3 position = m_sliderBackArrow.position;
			position.x = Mathf.Lerp(startX, m_originalSliderBackArrowPosition.x, lerpT);
			m_sliderBackArrow.position = position;
			
			yield return null;
		}
		
		Vector3 finalPosition = m_sliderBackArrow.position;
		finalPosition.x = m_originalSliderBackArrowPosition.x;
		m_sliderBackArrow.position = finalPosition;
		
		m_tweeningSliderArrow = false;
	}

	/// <summary>
	/// Hides the target and tray, sends the arrow to the inactive depth, removes the darkening and
	/// resets the state.
	/// </summary>
	public void HideSlider() {
		m_sliderBackArrowTarget.enabled = false;
		m_sliderBackArrowTray.enabled = false;

		Vector3 position = m_sliderBackArrow.position;
		position.z = s_inactivePieceDepth;
		m_sliderBackArrow.position = position;
		m_sliderState = SliderState.Hidden;
		m_sliderBackgroundDarken.active = false;
	}

	/// <summary>
	/// Paired with OnDisable so the static events never call into a disabled object.
	/// </summary>
	public void OnEnable() {
		FingerGestures.OnFingerDown += OnFingerDown;
		FingerGestures.OnFingerUp += OnFingerUp;
		FingerGestures.OnDragMove += OnDragMove;
	}

	public void OnDisable() {
		FingerGestures.OnFingerDown -= OnFingerDown;
		FingerGestures.OnFingerUp -= OnFingerUp;
		FingerGestures.OnDragMove -= OnDragMove;
	}

	/// <summary>
	/// Only finger 0 is handled. The puzzle camera is tested first; actors are checked through the
	/// main camera only when nothing in the tray was hit.
	/// </summary>
	public void OnFingerDown(int fingerIndex, Vector2 fingerPos) {
		if(fingerIndex != 0) return;

		Ray ray = m_puzzleCamera.ScreenPointToRay(new Vector3(fingerPos.x, fingerPos.y, 0));
		RaycastHit rhInfo = new RaycastHit();

		if(!Physics.Raycast(ray, out rhInfo, Mathf.Infinity, s_puzzlePieceMask | s_sliderBackArrowMask)) {
			if(m_sliderState == SliderState.Displayed) HideSlider();
			else if(m_primaryActor.IsSequencePlaying()) {
				// Actor presses count only while the primary actor's sequence is playing and the
				// slider was not open.
				ray = Camera.main.ScreenPointToRay(new Vector3(fingerPos.x, fingerPos.y, 0));
				if(Physics.Raycast(ray, out rhInfo, Mathf.Infinity, s_actorColliderMask)) {
					//got an actor leaf node
                    ActorController actorScript = (ActorController) rhInfo.collider.transform.parent.GetComponent(typeof(ActorController));
                    // The hit collider sits on a child; the ActorController is looked up on its
                    // parent and skipped if absent.
                    if(null != actorScript) actorScript.OnActorPressed();
				}
			}
		} else {
			int hitLayer = rhInfo.collider.gameObject.layer;
			
			if(hitLayer == s_puzzlePieceLayer) {
				if(m_sliderState == SliderState.Displayed) HideSlider();
				
				m_heldPuzzlePiece = (PuzzlePiece) rhInfo.collider.GetComponent(typeof(PuzzlePiece));
				
				// Pieces flagged m_ignoreCollider are not picked up; clearing the reference keeps
				// drags and releases from reaching them.
				if(m_heldPuzzlePiece.m_ignoreCollider) m_heldPuzzlePiece = null;
				else {
					// The arrow is hidden while a piece is held; OnFingerUp shows it again.
					m_sliderBackArrowRenderer.enabled = false;
					m_heldPuzzlePiece.PickedUp(fingerPos);
				}
			} else if(hitLayer == s_sliderBackArrowLayer) {
				if(m_tweeningSliderArrow) return;
			
				m_sliderBackArrowTarget.enabled = true;
				// Compares the finger with the arrow's screen x to get m_sliderDragOffset.
				m_sliderDragOffset = fingerPos.x - m_puzzleCamera.WorldToScreenPoint(m_sliderBackArrow.position).x;
				
				m_sliderState = SliderState.Dragging;
				Vector3 position = m_sliderBackArrow.position;
				position.z = s_activeSliderArrowDepth;
				m_sliderBackArrow.position = position;
				m_sliderBackgroundDarken.active = true;
				
				m_sliderBackArrowTray.enabled = true;
			} else Debug.Log("GameControl OnFingerDown not handling layer properly.");
		}
	}
	
	/// <summary>
	/// Must be run with StartCoroutine; otherwise even the decrement never happens. Every call but
	/// the last plays the two placement sounds.
	/// </summary>
	public IEnumerator PiecePlaced() {
		--m_piecesRemaining;
		if(m_piecesRemaining != 0) {
			m_audioWrapper.PlayOneShot(m_audioSource, m_piecePlacedWoodClip);
			m_audioWrapper.PlayOneShot(m_audioSource, m_piecePlacedSparkleClip);
		} else {
			
			//hide the puzzle pieces
			foreach(PuzzlePiece pp in m_puzzlePieces) pp.gameObject.active = false;
			
			m_puzzleBackground.active = false;
			
			//play the actor sequence
			for(var i = 0; i < m_actors.Length; ++i) m_actors[i].PlaySequence();
			
			//now pan the camera and slide the puzzle side
			float lerpT = 0;
	        float start = Camera.main.rect.xMin;
	        float puzzleSideWidthPixels = 2 * s_halfPuzzleSideWidth / m_pixelScale;
	
			// Waits 2 s after the sequences start before panning.
			yield return new WaitForSeconds(2);
			
			// t grows by 0.5 per second, so the pan takes about 2 s; Lerp clamps t, so the last
			// frame ends at xMin 0.
			while(lerpT < 1) {
	        	lerpT += 0.5f * Time.deltaTime;
	
				Rect rect = Camera.main.rect;
		        rect.xMin = Mathf.Lerp(start, 0, lerpT);
		        Camera.main.rect = rect;

				rect = Camera.main.rect;
				// Setting xMin alone keeps xMax and shrinks width, so width is set back to 1
				// afterwards.
				rect.width = 1.0f;
				Camera.main.rect = rect;
		        
		        float lerped = m_puzzleCamera.ScreenToWorldPoint(new Vector3(Camera.main.rect.xMin * Screen.width - puzzleSideWidthPixels, 0, 0)).x;
				// The tray's x follows a point one tray width left of the main camera's left edge,
				// converted through the puzzle camera, so it slides off as the viewport widens.
				Vector3 sidePosition = m_puzzleSide.position;
				sidePosition.x = lerped;
				m_puzzleSide.position = sidePosition;
								
				yield return null;
			}
		}
	}

	public void OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown) {
		if(fingerIndex != 0) return;

		// A held piece takes priority over the slider; releasing it also shows the arrow again.
		if(null != m_heldPuzzlePiece) {
		    m_heldPuzzlePiece.Released();
		    m_heldPuzzlePiece = null;
			m_sliderBackArrowRenderer.enabled = true;
		} else if(m_sliderState == SliderState.Dragging) {
			//need to figure how far dragged and whether to fling the slider into place or not
			if(Mathf.Abs(m_sliderBackArrow.position.x - m_sliderBackArrowTargetTransform.position.x) < m_sliderBackArrowTolerance) {
				//exit the game and go back to main menu
				m_audioWrapper.PlayOneShot(	s_instance.m_audioSource, 
											s_instance.m_exitViaSliderClip );
				// Loads the first scene in the build list; the exit clip is started just before.
				Application.LoadLevel(0);
			} else {
				// Released too far from the target: the slider stays open and the arrow tweens
				// back.
				m_sliderState = SliderState.Displayed;
				
				//play the sliding back arrow animation, then reset the position once complete
				m_tweeningSliderArrow = true;
				StartCoroutine(TweenSliderBackArrow());
			}
		}
	}

	/// <summary>
	/// Drags go to the held piece, otherwise to the arrow while it is being dragged.
	/// </summary>
	public void OnDragMove(Vector2 fingerPos, Vector2 delta) {
		if(null != m_heldPuzzlePiece) m_heldPuzzlePiece.PositionOnScreenFromDrag(fingerPos);
		else if(m_sliderState == SliderState.Dragging) {
			//we're allowing the user to drag the arrow along the horizontal axis, which we don't really need
			//so were going to move the arrow with the mouse only within the allowable bounds
			
			float xSlider = m_puzzleCamera.ScreenToWorldPoint(new Vector3(fingerPos.x - m_sliderDragOffset, 0, 0)).x;
			
			Vector3 arrowPosition = m_sliderBackArrow.position;
			// Clamps the arrow between the target's x and its start x; e.g. target -50 and start 0
			// turn a finger at -80 into -50.
			if(xSlider < m_sliderBackArrowTargetTransform.position.x) arrowPosition.x = m_sliderBackArrowTargetTransform.position.x;
			else if(xSlider > m_originalSliderBackArrowPosition.x) arrowPosition.x = m_originalSliderBackArrowPosition.x;
			else arrowPosition.x = xSlider;
			m_sliderBackArrow.position = arrowPosition;
		}
	}
}
