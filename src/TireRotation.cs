/*
 * Spins four tire transforms around their own center points about the object's right axis, at a
 * rate set through SetRotationSpeed. No rotation is done when the rate is zero or the first child
 * renderer is not visible.
 */
using UnityEngine;


[System.Serializable]
public class TireRotation : MonoBehaviour {
	
	public float m_degreesPerVelocityUnit = 120.0f;
	public Transform m_tire1;
	public Transform m_tire2;
	public Transform m_tire3;
	public Transform m_tire4;
	public Transform m_center1;
	public Transform m_center2;
	public Transform m_center3;
	public Transform m_center4;
	private Transform m_transform;
	private Renderer m_renderer;
	private float m_rotationDegreesPerSecond;
	
	public void  SetRotationSpeed ( float  degreesPerSecond  ){
		m_rotationDegreesPerSecond = degreesPerSecond;
	}
	
	public void  Awake (){
		m_transform = transform;
		m_renderer = (Renderer)GetComponentInChildren(typeof(Renderer));
	}
	
	public void  Update (){
		if (m_rotationDegreesPerSecond != 0 && m_renderer.isVisible)
		{
			// Scaling by frame time keeps the spin in degrees per second regardless of frame rate.
			var rotationDegrees = m_rotationDegreesPerSecond * Time.deltaTime;
			m_tire1.RotateAround(m_center1.position, m_transform.right, rotationDegrees);
			m_tire2.RotateAround(m_center2.position, m_transform.right, rotationDegrees);
			m_tire3.RotateAround(m_center3.position, m_transform.right, rotationDegrees);
			m_tire4.RotateAround(m_center4.position, m_transform.right, rotationDegrees);
		}
	}
}
