/*
 * Moves its object to a corner or the centre of m_camera's view plus m_offset, in world units,
 * keeping its z. Placement happens once, on Start or on an earlier ForceStart from other code that
 * needs the final position before reading it.
 */
using UnityEngine;

[System.Serializable]
public class PositionGUIByWorldPoint : MonoBehaviour {

	public OffsetAnchor m_offsetAnchor = OffsetAnchor.TopRight;
	public Vector2 m_offset = new Vector2(0, 0);
	public Camera m_camera;

	bool m_started;

	public virtual void Awake() {
		m_started = false;
	}

	/// <summary>
	/// After the first call, later ones return at once, so later camera changes are not followed.
	/// </summary>
	public virtual void ForceStart() {
		if(m_started) return;
		
		m_started = true;
		
		Vector2 origin = Vector2.zero;
		switch(m_offsetAnchor) {
		case OffsetAnchor.TopLeft:
			origin = (Vector2) m_camera.ViewportToWorldPoint(new Vector3(0, 1, 0));
			break;
		case OffsetAnchor.TopRight:
			origin = (Vector2) m_camera.ViewportToWorldPoint(new Vector3(1, 1, 0));
			break;
		case OffsetAnchor.Center:
			origin = (Vector2) m_camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0));
			break;
		case OffsetAnchor.BottomLeft:
			origin = (Vector2) m_camera.ViewportToWorldPoint(new Vector3(0, 0, 0));
			break;
		case OffsetAnchor.BottomRight:
			origin = (Vector2) m_camera.ViewportToWorldPoint(new Vector3(1, 0, 0));
			break;
		default:
			// An unlisted anchor leaves the position unchanged, yet m_started stays true, so it is
			// never retried.
			Debug.LogError("Unhandled offset entry!");
			return;
		}
		
		Vector3 position = this.transform.position;
		position.x = origin.x + m_offset.x;
		position.y = origin.y + m_offset.y;
		this.transform.position = position;
    }

	public virtual void Start() {
        ForceStart();
    }
}
