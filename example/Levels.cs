// The host's part: builds the levels as a scene load would, with the fields set as an inspector would, and turns the
// input commands into touches, clicks and frames.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Levels {
	const int PIECE_LAYER = 8, PUZZLE_LAYER = 9, SLIDER_LAYER = 10, ACTOR_LAYER = 12;

	static readonly string[] s_clipNames = {
		"pieceMissed", "piecePlacedWood", "piecePlacedSparkle", "piecePickedUp", "exitViaSlider",
		"carHorn", "carHonk", "carEngine", "figureGiggle", "carDoor"
	};
	static readonly float[] s_clipLengths = { 0.5f, 0.6f, 1f, 0.3f, 0.8f, 1f, 1f, 2f, 1.5f, 0.5f };
	const float MUSIC_LENGTH = 8;

	/// <summary>Starts the stand-in afresh and sets what the device and the build would.</summary>
	public static void Configure(params string[] args) {
		Host.Reset();
		// Defaults are set before the argument loop so that --channel and --data can replace them.
		BuildSettings.ANDROID_DISTRIBUTION_CHANNEL = AndroidDistributionChannel.GooglePlay;
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "puzzle-data");
		// Arguments come in name and value pairs: a last name with no value is skipped, and an
		// unknown name is reported but still swallows the word after it as its value.
		for(int i = 0; i + 1 < args.Length; i += 2) {
			string value = args[i + 1];
			if("--device" == args[i]) SystemInfo.deviceModel = value;
			else if("--channel" == args[i]) BuildSettings.ANDROID_DISTRIBUTION_CHANNEL = (AndroidDistributionChannel) Enum.Parse(typeof(AndroidDistributionChannel), value);
			else if("--data" == args[i]) Application.persistentDataPath = value;
			else if("--screen" == args[i]) {
				// A value such as 1280x800@240 splits into width 1280, height 800 and dpi 240;
				// with no @ part the dpi keeps the value it had, and a non-number throws from the
				// parse.
				string[] parts = value.Split('x', '@');
				Screen.width = int.Parse(parts[0]);
				Screen.height = int.Parse(parts[1]);
				if(parts.Length > 2) Screen.dpi = float.Parse(parts[2], CultureInfo.InvariantCulture);
			} else Console.WriteLine("unknown argument: " + args[i]);
		}
		// Set after the loop, so no argument changes it: packaged assets are read from a
		// StreamingAssets folder beside the program's files.
		android.content.res.AssetManager.s_folder = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		// These are the numbers Application.LoadLevel takes in the level command: 0 builds the
		// main menu, 1 the puzzle.
		Host.RegisterLevel(0, BuildMainMenu);
		Host.RegisterLevel(1, BuildPuzzle);
	}

	public static void Command(string line) {
		// Runs of spaces give no empty words, so a blank or all-space line returns before anything
		// happens, including the step at the end.
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if(0 == words.Length) return;
		switch(words[0]) {
		// Loading is followed by a step here and another after the switch, so a level command
		// advances two frames.
		case "level": Application.LoadLevel(int.Parse(words[1])); Host.Step(); break;
		// Every touch is finger 0; ScreenPoint takes either X Y or an object's name, so touch
		// Piece1 presses the middle of that piece.
		case "touch": FingerGestures.RaiseFingerDown(0, ScreenPoint(words)); break;
		case "drag": FingerGestures.RaiseDragMove(ScreenPoint(words)); break;
		case "release": FingerGestures.RaiseFingerUp(0); break;
		// wait, pause and resume return before the shared step below, so they add no frame of
		// their own.
		case "wait": Host.Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); return;
		case "pause": Host.Pause(true); return;
		case "resume": Host.Pause(false); return;
		case "click":
			GameObject go = Host.Find(words[1]);
			if(null == go) { Console.WriteLine("no object " + words[1]); return; }
			// click NAME MESSAGE sends the message with no argument; a fourth word passes a
			// boolean, and bool.Parse throws unless it reads true or false in any case.
			if(words.Length > 3) go.SendMessage(words[2], bool.Parse(words[3]));
			else go.SendMessage(words[2]);
			break;
		default: Console.WriteLine("unknown command: " + line); return;
		}
		// touch, drag, release, click and level each end with one step here, so each is followed
		// by a frame before the next line is read.
		Host.Step();
	}

	// X Y, or the screen point of the named object through the camera that shows its layer.
	static Vector2 ScreenPoint(string[] words) {
		// Three or more words are read as coordinates, so touch 120 340 gives (120, 340);
		// otherwise words[1] names an object, and a name that Host.Find returns null for makes the
		// next lines throw.
		if(words.Length > 2) return new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
		GameObject target = Host.Find(words[1]);
		// The middle of what a person sees: the collider's centre, else the object's position.
		Collider collider = target.GetComponent<Collider>();
		Vector3 point = null == collider ? target.transform.position : collider.bounds.center;
		// The first camera in this order whose culling mask includes the target's layer wins: in
		// the puzzle a piece on layer 8 maps through PuzzleCamera and an actor trigger on layer 12
		// through the main camera; a camera Find returns null for is passed over.
		foreach(Camera camera in new[] { Find<Camera>("PuzzleCamera"), Find<Camera>("GUICamera"), Camera.main }) {
			if(null != camera && 0 != (camera.cullingMask & (1 << target.layer))) return camera.WorldToScreenPoint(point);
		}
		// With no camera showing the layer, the point is (0, 0).
		return Vector2.zero;
	}

	public static T Find<T>(string name) where T : Component {
		GameObject go = Host.Find(name);
		return null == go ? null : go.GetComponent<T>();
	}

	/// <summary>
	/// The parent is set before the position, and position is in world space, so every position
	/// passed here is a world point even for children.
	/// </summary>
	static GameObject Make(string name, Vector3 position, Transform parent = null, int layer = 0) {
		GameObject go = new GameObject(name);
		go.layer = layer;
		go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	static BoxCollider Box(GameObject go, Vector3 size, bool isTrigger = false) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = isTrigger;
		return box;
	}

	static PositionGUIByWorldPoint Place(GameObject go, Camera camera, OffsetAnchor anchor, Vector2 offset) {
		PositionGUIByWorldPoint placement = go.AddComponent<PositionGUIByWorldPoint>();
		placement.m_camera = camera;
		placement.m_offsetAnchor = anchor;
		placement.m_offset = offset;
		return placement;
	}

	// The main menu.
	static void BuildMainMenu() {
		// Tagged MainCamera so Camera.main finds it; an orthographic size of half the screen
		// height, e.g. 400 on an 800-pixel-high screen, makes one world unit one pixel.
		GameObject cameraObject = Make("GUICamera", new Vector3(0, 0, -10));
		cameraObject.tag = "MainCamera";
		Camera guiCamera = cameraObject.AddComponent<Camera>();
		guiCamera.orthographic = true;
		guiCamera.orthographicSize = Screen.height / 2f;

		GameObject bannerPrefab = Make("AdBannerPrefab", Vector3.zero);
		bannerPrefab.active = false;
		GameObject adManager = Make("AdManager", Vector3.zero);
		adManager.AddComponent<AdManager>().m_androidAdManagerPrefab = bannerPrefab.transform;
		adManager.AddComponent<DisplayMetrics>();

		GameObject puzzleList = Make("PuzzleList", Vector3.zero);
		Make("PuzzleButton", new Vector3(0, 100, 0), puzzleList.transform);
		// Forty units in from the top-right corner: on a 1280 by 800 screen, (600, 360).
		GameObject infoButton = Make("InfoButton", new Vector3(Screen.width / 2f - 40, Screen.height / 2f - 40, 0));

		GameObject info = Make("InfoDialog", Vector3.zero);
		InfoDialog infoDialog = info.AddComponent<InfoDialog>();
		infoDialog.m_puzzleList = puzzleList;
		infoDialog.m_infoButton = infoButton;
		Place(info, guiCamera, OffsetAnchor.Center, new Vector2(0, 20));
		// Each dialog is wired while active and only then deactivated, so it starts hidden with
		// its fields and placement already set.
		info.active = false;

		GameObject purchase = Make("PurchaseDialog", Vector3.zero);
		PurchaseDialog purchaseDialog = purchase.AddComponent<PurchaseDialog>();
		purchaseDialog.m_puzzleList = puzzleList;
		purchaseDialog.m_infoButton = infoButton;
		purchaseDialog.m_descriptionText = Make("DescriptionText", new Vector3(0, 40, 0), purchase.transform).AddComponent<SpriteText>();
		purchaseDialog.m_restoreText = Make("RestoreText", new Vector3(0, -40, 0), purchase.transform).AddComponent<SpriteText>();
		Place(purchase, guiCamera, OffsetAnchor.Center, new Vector2(0, -20));
		purchase.active = false;
		purchaseDialog.m_descriptionText.gameObject.active = false;
		purchaseDialog.m_restoreText.gameObject.active = false;

		GameObject purchaseManager = Make("PuzzlePurchaseManager", Vector3.zero);
		purchaseManager.tag = "PuzzlePurchaseManager";
		purchaseManager.AddComponent<PuzzlePurchaseManager>();

		Make("GooglePlayOnly", Vector3.zero).AddComponent<IncludeOnlyForTheseDistributionChannels_sh>().m_disableOnAmazonAppstore = true;
		Make("AmazonOnly", Vector3.zero).AddComponent<IncludeOnlyForTheseDistributionChannels_sh>().m_disableOnGooglePlay = true;

		GameObject uiManager = Make("UIManager", Vector3.zero);
		uiManager.AddComponent<UIManager>();
		uiManager.AddComponent<DPIScaleUIManager>();

		Make("RotationFixer", Vector3.zero).AddComponent<RotationFixer>();
	}

	/// <summary>
	/// The length comes from the same index in s_clipLengths, e.g. carEngine is index 7 and gets 2;
	/// a name not in s_clipNames gives index -1 and the lookup throws. Each call makes a new clip.
	/// </summary>
	static AudioClip Clip(string name) {
		return new AudioClip(name, s_clipLengths[Array.IndexOf(s_clipNames, name)]);
	}

	/// <summary>
	/// Defaults shared by every action: duration 0 unless given, an empty animation name and speed
	/// 1, which the more specific helpers below then adjust.
	/// </summary>
	static ActorAction Action(ActorActionType type, float triggerTime, float duration = 0) {
		ActorAction action = new ActorAction();
		action.m_actionType = type;
		action.m_triggerTime = triggerTime;
		action.m_actionDuration = duration;
		action.m_animationName = "";
		action.m_animationSpeed = 1;
		return action;
	}

	static ActorAction Speed(float triggerTime, float speed, float duration) {
		ActorAction action = Action(ActorActionType.SetMovementSpeed, triggerTime, duration);
		action.m_movementSpeed = speed;
		return action;
	}

	static ActorAction Animate(ActorActionType type, float triggerTime, string animationName, WrapMode wrapMode) {
		ActorAction action = Action(type, triggerTime);
		action.m_animationName = animationName;
		action.m_animationWrapMode = wrapMode;
		return action;
	}

	static ActorAction Sound(float triggerTime, string clipName) {
		ActorAction action = Action(ActorActionType.PlaySound, triggerTime);
		action.m_soundClip = Clip(clipName);
		return action;
	}

	/// <summary>
	/// The spline's object is placed at the first point, so at least one point is required.
	/// </summary>
	static Spline Road(string name, params Vector3[] points) {
		Spline spline = Make(name, points[0]).AddComponent<Spline>();
		spline.m_points = points;
		return spline;
	}

	// A car on a path, with a CharacterController and a child trigger collider that handles car collisions.
	static ActorController Car(string name, Spline path, Vector3 position, string soundName) {
		GameObject car = Make(name, position);
		car.AddComponent<MeshRenderer>();
		CharacterController characterController = car.AddComponent<CharacterController>();
		// Centre 0.75 and height 1.5 span the car from its base to 1.5 above; the child trigger
		// below is centred at the same height and is as tall.
		characterController.center = new Vector3(0, 0.75f, 0);
		characterController.height = 1.5f;
		car.AddComponent<SplinePathFollower>().m_splinePath = path;
		// The trigger is on the actor layer, outside the puzzle mask, so the main camera shows it
		// and ScreenPoint maps it through that camera.
		GameObject trigger = Make(name + "Trigger", position + new Vector3(0, 0.75f, 0), car.transform, ACTOR_LAYER);
		Box(trigger, new Vector3(2, 1.5f, 4), true);
		trigger.AddComponent<CarCollisionHandler>();
		ActorController actor = car.AddComponent<ActorController>();
		actor.m_actorSound = Clip(soundName);
		return actor;
	}

	// The puzzle: the pieces and their slots seen by the puzzle camera, the actors seen by the main camera.
	static void BuildPuzzle() {
		float halfWidth = Screen.width / 2f, halfHeight = Screen.height / 2f;
		// Layers 8, 9 and 10 as bits: 256 + 512 + 1024 = 1792. The puzzle camera renders only
		// these and the main camera everything else.
		int puzzleLayers = (1 << PIECE_LAYER) | (1 << PUZZLE_LAYER) | (1 << SLIDER_LAYER);

		GameObject control = Make("GameControl", Vector3.zero);
		control.tag = "GameControl";
		control.AddComponent<AudioSource>();
		AudioWrapper audioWrapper = control.AddComponent<AudioWrapper>();
		audioWrapper.m_initializeOnAwake = true;
		// The same names in the same order with .wav added, e.g. carHorn.wav.
		audioWrapper.m_kindleFireClipNames = Array.ConvertAll(s_clipNames, name => name + ".wav");
		AudioSource music = Make("BackgroundMusic", Vector3.zero, control.transform).AddComponent<AudioSource>();
		music.clip = new AudioClip("backgroundMusic", MUSIC_LENGTH);
		music.playOnAwake = false;
		BackgroundAudioWrapper backgroundAudioWrapper = control.AddComponent<BackgroundAudioWrapper>();
		backgroundAudioWrapper.m_initializeOnAwake = true;
		backgroundAudioWrapper.m_audioSource = music;
		backgroundAudioWrapper.m_kindleFireClipName = "backgroundMusic.wav";
		control.AddComponent<DisplayMetrics>();
		GameControl gameControl = control.AddComponent<GameControl>();
		gameControl.m_audioWrapper = audioWrapper;
		gameControl.m_backgroundAudioWrapper = backgroundAudioWrapper;
		gameControl.m_pieceMissedClip = Clip("pieceMissed");
		gameControl.m_piecePlacedWoodClip = Clip("piecePlacedWood");
		gameControl.m_piecePlacedSparkleClip = Clip("piecePlacedSparkle");
		gameControl.m_piecePickedUpClip = Clip("piecePickedUp");
		gameControl.m_exitViaSliderClip = Clip("exitViaSlider");

		Camera puzzleCamera = Make("PuzzleCamera", Vector3.zero).AddComponent<Camera>();
		puzzleCamera.orthographic = true;
		puzzleCamera.orthographicSize = halfHeight;
		puzzleCamera.cullingMask = puzzleLayers;
		gameControl.m_puzzleCamera = puzzleCamera;

		GameObject holder = Make("CameraHolder", new Vector3(0, 10, -35));
		holder.transform.rotation = Quaternion.Euler(15, 0, 0);
		GameObject mainCamera = Make("MainCamera", holder.transform.position, holder.transform);
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>().cullingMask = ~puzzleLayers;
		mainCamera.AddComponent<CameraController>();

		// The tray: its position is its left edge, at the screen's left edge.
		GameObject side = Make("PuzzleSide", new Vector3(-halfWidth, 0, 9), null, PUZZLE_LAYER);
		gameControl.m_puzzleSide = side.transform;
		// Centred half a tray width right of the tray's left edge.
		GameObject traySprite = Make("TraySprite", new Vector3(-halfWidth + GameControl.s_halfPuzzleSideWidth, 0, 9), side.transform, PUZZLE_LAYER);
		traySprite.AddComponent<tk2dSprite>();
		traySprite.AddComponent<AutoScaleSprite>();
		gameControl.m_puzzleBackground = Make("PuzzleBackground", new Vector3(0, 0, 10), null, PUZZLE_LAYER);

		// Slots and sizes are paired by index and the loop runs over the slots, so sizes needs at
		// least as many entries.
		Vector3[] slots = { new Vector3(-150, 100, 9), new Vector3(50, -80, 9), new Vector3(150, 150, 9) };
		Vector3[] sizes = { new Vector3(120, 100, 1), new Vector3(100, 140, 1), new Vector3(140, 90, 1) };
		gameControl.m_puzzlePieces = new PuzzlePiece[slots.Length];
		for(int i = 0; i < slots.Length; ++i) {
			// Parented to the tray at the inactive depth, with x and y left at 0 for
			// GameControl.Start to set.
			GameObject piece = Make("Piece" + (i + 1), new Vector3(0, 0, GameControl.s_inactivePieceDepth), side.transform, PIECE_LAYER);
			PuzzlePiece puzzlePiece = piece.AddComponent<PuzzlePiece>();
			puzzlePiece.m_puzzleSlot = Make("Slot" + (i + 1), slots[i], null, PUZZLE_LAYER).transform;
			// GameControl.Start lays the pieces out by their top-left corner (the top at the running height, the
			// left at the tray's middle less half the width), so a piece, and its slot's hole, hang down-right of
			// the position.
			Vector3 pivot = new Vector3(sizes[i].x / 2, -sizes[i].y / 2, 0);
			// E.g. Piece1 at 120 by 100 gets centre (60, -50), so its box covers x 0 to 120 and y
			// -100 to 0 from the position.
			Box(piece, sizes[i]).center = pivot;
			// The slot's box has the same size and centre, so a piece snapped to the slot's x and
			// y covers it exactly.
			Box(puzzlePiece.m_puzzleSlot.gameObject, sizes[i]).center = pivot;
			piece.AddComponent<MeshRenderer>();
			gameControl.m_puzzlePieces[i] = puzzlePiece;
		}

		// Placed by the component Place adds, with offset (160, -40) from the top-left anchor of
		// the puzzle camera.
		GameObject arrow = Make("SliderBackArrow", new Vector3(0, 0, GameControl.s_inactivePieceDepth), null, SLIDER_LAYER);
		Box(arrow, new Vector3(60, 60, 1));
		arrow.AddComponent<MeshRenderer>();
		Place(arrow, puzzleCamera, OffsetAnchor.TopLeft, new Vector2(160, -40));
		gameControl.m_sliderBackArrow = arrow.transform;
		// Target and tray sit 40 and 100 units in from the left edge and 40 below the top, e.g.
		// (-600, 360) and (-540, 360) on 1280 by 800; both renderers start off.
		gameControl.m_sliderBackArrowTarget = Make("SliderBackArrowTarget", new Vector3(-halfWidth + 40, halfHeight - 40, 8), null, PUZZLE_LAYER).AddComponent<MeshRenderer>();
		gameControl.m_sliderBackArrowTarget.enabled = false;
		gameControl.m_sliderBackArrowTray = Make("SliderBackArrowTray", new Vector3(-halfWidth + 100, halfHeight - 40, 9), null, PUZZLE_LAYER).AddComponent<MeshRenderer>();
		gameControl.m_sliderBackArrowTray.enabled = false;
		gameControl.m_sliderBackgroundDarken = Make("SliderBackgroundDarken", new Vector3(0, 0, 3), null, PUZZLE_LAYER);
		gameControl.m_sliderBackgroundDarken.active = false;

		ParticleEmitter emitter = Make("PiecePlacedEffect", new Vector3(0, 0, GameControl.s_effectDepth), null, PUZZLE_LAYER).AddComponent<ParticleEmitter>();
		emitter.minSize = 8;
		emitter.maxSize = 16;
		emitter.rndVelocity = new Vector3(20, 20, 0);
		gameControl.m_piecePlacedEffectEmitter = emitter;

		// The primary car: every kind of action, then the path-finished ones and the music's end.
		Spline mainRoad = Road("MainRoad", new Vector3(-20, 0, 0), new Vector3(20, 0, 0));
		ActorController car = Car("Car", mainRoad, new Vector3(-20, 0, 0), "carHorn");
		Animation bounce = car.gameObject.AddComponent<Animation>();
		bounce.AddClip(new AnimationClip("Bounce", 0.5f), "Bounce");
		TireRotation tires = car.gameObject.AddComponent<TireRotation>();
		// Each tire is also its own centre; the positions are world points around the car's start
		// at (-20, 0, 0), 1 either way in x, 1.5 to either side in z and 0.4 up.
		tires.m_tire1 = tires.m_center1 = Make("Tire1", new Vector3(-21, 0.4f, 1.5f), car.transform).transform;
		tires.m_tire2 = tires.m_center2 = Make("Tire2", new Vector3(-19, 0.4f, 1.5f), car.transform).transform;
		tires.m_tire3 = tires.m_center3 = Make("Tire3", new Vector3(-21, 0.4f, -1.5f), car.transform).transform;
		tires.m_tire4 = tires.m_center4 = Make("Tire4", new Vector3(-19, 0.4f, -1.5f), car.transform).transform;
		ActorAction moveCamera = Action(ActorActionType.MoveCamera, 1, 2);
		moveCamera.m_cameraZoomDistance = 5;
		moveCamera.m_cameraHeightDistance = 2;
		moveCamera.m_cameraOrbitDegrees = 20;
		moveCamera.m_cameraLookDamping = 2;
		ActorAction translate = Action(ActorActionType.Translate, 0, 1);
		translate.m_translationOffset = new Vector3(0, 0, 2);
		ActorAction rotate = Action(ActorActionType.Rotate, 1, 1);
		rotate.m_rotationDegrees = new Vector3(0, 90, 0);
		// Listed out of trigger-time order: the StopAnimation at 3 comes before PlayAnimation at 1
		// and the speed change at 0.
		car.m_actorActions = new ActorAction[] {
			Animate(ActorActionType.StopAnimation, 3, "Bounce", WrapMode.Loop),
			Speed(0, 6, 1),
			Action(ActorActionType.PlayBackgroundMusic, 0),
			Sound(0.5f, "carEngine"),
			Animate(ActorActionType.PlayAnimation, 1, "Bounce", WrapMode.Loop),
			moveCamera
		};
		// In list order their trigger times are 2, 0, 0, 0.5 and 1.
		car.m_onPathFinishedActions = new ActorAction[] {
			Action(ActorActionType.StopBackgroundMusic, 2),
			translate,
			Sound(0, "carDoor"),
			Action(ActorActionType.StopCamera, 0.5f, 1),
			rotate
		};
		gameControl.m_primaryActor = car;

		// A car on a road that crosses the main one, and a slower car ahead on the main road.
		ActorController crossingCar = Car("CrossingCar", Road("CrossRoad", new Vector3(0, 0, -20), new Vector3(0, 0, 20)), new Vector3(0, 0, -20), "carHonk");
		crossingCar.m_actorActions = new ActorAction[] { Speed(0, 6, 1) };
		// Shares MainRoad, starting at x = -5, 15 units ahead of the primary car, with speed 3.
		ActorController slowCar = Car("SlowCar", mainRoad, new Vector3(-5, 0, 0), "carHonk");
		slowCar.m_actorActions = new ActorAction[] { Speed(0, 3, 0.5f) };

		// An animated figure away from the roads.
		GameObject figureObject = Make("Figure", new Vector3(10, 0, 10));
		Animation figureAnimation = figureObject.AddComponent<Animation>();
		figureAnimation.AddClip(new AnimationClip("Idle", 2), "Idle");
		figureAnimation.AddClip(new AnimationClip("Jump", 1), "Jump");
		AnimationSpeed animationSpeed = figureObject.AddComponent<AnimationSpeed>();
		animationSpeed.animationTarget = figureAnimation;
		animationSpeed.speed = 0.5f;
		// A child on the actor layer, 1 above the figure's base with a box 2 tall, so it spans y 0
		// to 2.
		Box(Make("FigureCollider", new Vector3(10, 1, 10), figureObject.transform, ACTOR_LAYER), new Vector3(1, 2, 1));
		ActorController figure = figureObject.AddComponent<ActorController>();
		figure.m_actorSound = Clip("figureGiggle");
		figure.m_poseAnimation = "Idle";
		figure.m_poseAnimationTime = 0.5f;
		figure.m_actorActions = new ActorAction[] { Animate(ActorActionType.PlayAnimation, 2, "Jump", WrapMode.Once), Sound(2, "figureGiggle") };

		GameObject water = Make("Water", new Vector3(0, -0.5f, 30));
		water.AddComponent<WaterMovement>().m_waterSurface = water.AddComponent<MeshRenderer>();

		gameControl.m_actors = new ActorController[] { car, crossingCar, slowCar, figure };
	}
}
