/*
 * Moves one piece with the finger: PickedUp lifts it to the active depth and records its offset
 * from the finger's world point, PositionOnScreenFromDrag keeps that offset while dragging, and
 * Released snaps it onto its slot or sends it back to m_originalPosition. All three use
 * GameControl.s_instance for sounds, depths and the puzzle camera.
 */
using UnityEngine;

[System.Serializable]
public class PuzzlePiece : MonoBehaviour {
	[HideInInspector]
	public Vector3 m_originalPosition;
	public Transform m_puzzleSlot;
	public bool m_ignoreCollider;

	Vector3 m_fingerOffset;

	public void PickedUp(Vector2 fingerPos) {
		GameControl gc = GameControl.s_instance;
		gc.m_audioWrapper.PlayOneShot(gc.m_audioSource, gc.m_piecePickedUpClip);

		Vector3 position = transform.position;
		position.z = GameControl.s_activePieceDepth;
		transform.position = position;

		Vector3 fingerWorld = gc.m_puzzleCamera.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 0));
		m_fingerOffset = position - fingerWorld;
		// Only x and y are kept, so dragging never changes the depth.
		m_fingerOffset.z = 0;
	}

	public void PositionOnScreenFromDrag(Vector2 fingerPos) {
		GameControl gc = GameControl.s_instance;
		Vector3 position = gc.m_puzzleCamera.ScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 0)) + m_fingerOffset;
		position.z = GameControl.s_activePieceDepth;
		transform.position = position;
	}

	public void Released() {
		GameControl gc = GameControl.s_instance;
		Vector3 pieceScreen = gc.m_puzzleCamera.WorldToScreenPoint(transform.position);
		Vector3 slotScreen = gc.m_puzzleCamera.WorldToScreenPoint(m_puzzleSlot.position);
		// Compared in screen pixels ignoring depth: 3 and 4 pixels off is 5, a fit when
		// m_pixelSlotTolerance is 5 or more.
		float distance = Vector2.Distance(new Vector2(pieceScreen.x, pieceScreen.y), new Vector2(slotScreen.x, slotScreen.y));

		if(distance <= gc.m_pixelSlotTolerance) {
			Vector3 slotPosition = m_puzzleSlot.position;
			transform.position = new Vector3(slotPosition.x, slotPosition.y, GameControl.s_inactivePieceDepth);
			m_ignoreCollider = true;

			gc.m_piecePlacedEffectTransform.position = new Vector3(slotPosition.x, slotPosition.y, GameControl.s_effectDepth);
			gc.m_piecePlacedEffectEmitter.Emit();

			gc.StartCoroutine(gc.PiecePlaced());
		} else {
			gc.m_audioWrapper.PlayOneShot(gc.m_audioSource, gc.m_pieceMissedClip);
			transform.position = m_originalPosition;
		}
	}
}
