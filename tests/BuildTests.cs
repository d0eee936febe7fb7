/*
 * Checks the first puzzle level's starting layout: each piece lies left of the tray's right edge
 * (the screen's left edge plus twice its half width), at three distinct heights, and the main
 * camera's viewport starts 200 pixels in.
 */
using UnityEngine;
using Xunit;

public class BuildTests : GameTest {
	[Fact]
	public void PuzzleLevelStartsWithEveryPieceInTheTray() {
		Start(1);
		float trayRight = -Screen.width / 2f + 2 * GameControl.s_halfPuzzleSideWidth;
		GameControl gameControl = Find<GameControl>("GameControl");
		var heights = new System.Collections.Generic.HashSet<float>();
		foreach(PuzzlePiece piece in gameControl.m_puzzlePieces) {
			Assert.True(piece.transform.position.x < trayRight);
			heights.Add(piece.transform.position.y);
		}
		Assert.Equal(3, heights.Count);
		Assert.Equal(200f / Screen.width, Camera.main.rect.xMin, 4);
	}
}
