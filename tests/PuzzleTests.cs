/*
 * Plays the first puzzle level through touch, drag and release commands, by object name or screen
 * point, and checks piece positions, logged sounds and particles, the camera's viewport and the
 * end sequence. Game and T look up GameControl and a named object's transform afresh on each use.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PuzzleTests : GameTest {
	GameControl Game { get { return Find<GameControl>("GameControl"); } }

	Transform T(string name) { return Object(name).transform; }

	[Fact]
	public void StartLaysOutTrayAndScene() {
		var tops = new HashSet<string>();
		// Twenty fresh starts must not all put the same piece on top, so the tray order varies
		// from start to start.
		for(int i = 0; i < 20; ++i) {
			Start(1);
			tops.Add(Game.m_puzzlePieces.OrderBy(p => -p.transform.position.y).First().name);
		}
		Assert.True(tops.Count > 1);
		// Pieces stand centred in the tray, with equal gaps above, between and below.
		float top = Screen.height / 2f;
		foreach(PuzzlePiece p in Game.m_puzzlePieces.OrderBy(p => -p.transform.position.y)) {
			Bounds b = p.collider.bounds;
			// Each gap is 37.5, from the screen's top to the first piece's collider bounds,
			// between pieces, and from the lowest piece to the screen's bottom.
			Assert.Equal(37.5f, top - b.max.y, 3);
			Assert.Equal(-Screen.width / 2f + GameControl.s_halfPuzzleSideWidth, b.center.x, 3);
			top = b.min.y;
		}
		Assert.Equal(37.5f, top + Screen.height / 2f, 3);
		Assert.Equal(0.25f, Camera.main.rect.xMin, 4);
		Assert.Equal(-50, T("Slot1").position.x, 3);
		Assert.Equal(100, T("PuzzleBackground").position.x, 3);
		ActorController car = Find<ActorController>("Car");
		Assert.True(car.IsPrimaryActor());
		Assert.Equal(1, car.transform.forward.x, 3);
		Assert.Same(car.transform, Camera.main.GetComponent<CameraController>().m_targetTransform);
		Assert.Equal(new Vector3(Game.m_pixelScale, Game.m_pixelScale, 1), Find<tk2dSprite>("TraySprite").scale);
	}

	[Fact]
	public void PieceDraggedOntoSlotSnapsIn() {
		Start(1);
		Run("touch Piece1", "drag Slot1", "release");
		Assert.Equal(new Vector3(-50, 100, GameControl.s_inactivePieceDepth), T("Piece1").position);
		// Carriage returns are dropped so the expected order, pickup, burst at the slot, wood,
		// sparkle, matches on any newline style.
		Assert.Contains("sound: piecePickedUp\nparticles: burst at (-50.0, 100.0, 5.0)\nsound: piecePlacedWood\nsound: piecePlacedSparkle", Log.Replace("\r", ""));
	}

	[Fact]
	public void PieceDroppedElsewhereGoesBack() {
		Start(1);
		PuzzlePiece piece = Find<PuzzlePiece>("Piece2");
		Vector3 start = piece.transform.position;
		Vector3 p = Game.m_puzzleCamera.WorldToScreenPoint(start);
		int x = (int) p.x + 20, y = (int) p.y - 20;
		// Grabbed off its centre: the piece follows the finger by the finger's move, not onto it.
		Run("touch " + x + " " + y, "drag " + (x + 300) + " " + y);
		// A 300 pixel drag moves the piece 300 units in x, at the active depth while held.
		Assert.Equal(new Vector3(start.x + 300, start.y, GameControl.s_activePieceDepth), piece.transform.position);
		Run("release");
		Assert.Equal(1, Count("sound: pieceMissed"));
		// Released away from any slot: a miss sound, back at its start, which is also its stored
		// original position, and no particles.
		Assert.Equal(start, piece.transform.position);
		Assert.Equal(piece.m_originalPosition, start);
		Assert.Equal(0, Count("particles"));
	}

	[Fact]
	public void LastPieceStartsSequenceThenWidensView() {
		Start(1);
		Run("touch Piece1", "drag Slot1", "release", "touch Piece2", "drag Slot2", "release", "touch Piece3", "drag Slot3", "release");
		// Only two wood sounds for three placements: the last one logs none.
		Assert.Equal(2, Count("piecePlacedWood"));
		Assert.False(Object("Piece3").active || Object("Piece1").active || Object("PuzzleBackground").active);
		Assert.All(Game.m_actors, a => Assert.True(a.IsSequencePlaying()));
		// The viewport stays at a quarter after 1.9 s and covers the full width by 4.4 s.
		Run("wait 1.9");
		Assert.Equal(0.25f, Camera.main.rect.xMin, 4);
		Run("wait 2.5");
		Rect r = Camera.main.rect;
		Assert.Equal(new[] { 0f, 1f }, new[] { r.xMin, r.width });
		// The tray's right edge has reached the screen's left edge.
		Assert.Equal(-Screen.width / 2f - 2 * GameControl.s_halfPuzzleSideWidth, T("PuzzleSide").position.x, 3);
	}

	[Fact]
	public void SliderExitsOnlyWhenDraggedToTarget() {
		Start(1);
		Transform arrow = T("SliderBackArrow");
		Vector3 home = arrow.position;
		// Dragged short of the target, the arrow follows the finger, springs back within half a
		// second of release, and leaves the dark background and the tray shown until a touch
		// elsewhere.
		Run("touch SliderBackArrow", "drag 100 440");
		Assert.True(arrow.position.x < home.x - 50);
		Run("release", "wait 0.5");
		Assert.Equal(home.x, arrow.position.x);
		Assert.True(Object("SliderBackgroundDarken").active && Game.m_sliderBackArrowTray.enabled);
		Run("touch 700 400");
		Assert.False(Object("SliderBackgroundDarken").active || Game.m_sliderBackArrowTray.enabled);
		Assert.Equal(0, Count("exitViaSlider") + Count("level 0"));
		// Only a drag onto the target plays the exit sound and loads level 0.
		Run("touch SliderBackArrow", "drag SliderBackArrowTarget", "release");
		Assert.Equal(1, Count("sound: exitViaSlider"));
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void SecondFingerAndPlacedPiecesAreIgnored() {
		Start(1);
		// A placed piece can't be picked up again: it stays in its slot with no miss and no second
		// burst.
		Run("touch Piece1", "drag Slot1", "release", "touch Piece1", "drag 400 240", "release");
		Assert.Equal(new Vector3(-50, 100, GameControl.s_inactivePieceDepth), T("Piece1").position);
		Assert.Equal(0, Count("pieceMissed"));
		Assert.Equal(1, Count("particles"));
		// A second finger neither picks up nor drops while the first holds Piece2.
		Run("touch Piece2");
		FingerGestures.RaiseFingerDown(1, Game.m_puzzleCamera.WorldToScreenPoint(T("Piece3").position));
		FingerGestures.RaiseFingerUp(1);
		Run("drag Slot2", "release");
		// Two pickups in all, the second finger taking none, and Piece2 lands in Slot2 with its
		// own burst.
		Assert.Equal(2, Count("piecePickedUp"));
		Assert.Equal(T("Slot2").position.x, T("Piece2").position.x);
		Assert.Equal(2, Count("particles"));
	}
}
