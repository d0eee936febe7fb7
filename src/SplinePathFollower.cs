/*
 * Moves its object along a spline each physics step. SetSpeed turns a speed into spline parameter
 * per second using the spline length, so m_splinePath must be assigned first. Movement goes
 * through a CharacterController when one exists; otherwise the position is set directly.
 * Orientation follows the spline, plus an optional yaw fix. When a non-looping path ends, any
 * ActorController is notified.
 */
using UnityEngine;


[System.Serializable]
public class SplinePathFollower : MonoBehaviour {
	public Spline m_splinePath;
	private Transform m_transform;
	private CharacterController m_characterController;
	private ActorController m_actorController;
	private float m_movementSpeed;
	public bool m_loop;
	
	/// <summary>
	/// Fraction of the spline covered per second; for example, speed 5 on a length-20 spline gives
	/// 0.25, so the end is reached in 4 seconds.
	/// </summary>
	private float m_splineTPerSecond;
	private float m_splineT;
	private float m_rotationFixDegrees;
	private bool m_hasCharacterController;
	
	public void  Awake (){
		m_transform = transform;
		m_characterController = (CharacterController)GetComponent(typeof(CharacterController));
		m_actorController = (ActorController)GetComponent(typeof(ActorController));
		m_movementSpeed = 0;
		m_splineT = 0;
		m_splineTPerSecond = 0;
		m_rotationFixDegrees = m_actorController == null ? 0 : m_actorController.m_rotationFixDegrees;
		m_hasCharacterController = m_characterController != null;
	}
	
	public void  FixedUpdate (){
		if (m_splineT >= 1.0f || m_movementSpeed == 0)
			return;
		
		MoveAlongSpline ();
	}
	
	public void  SnapToPoint ( Vector3  point  ){
		m_splineT = m_splinePath.GetClosestPoint (point, 5);
	}
	
	public Vector3  GetPosition (){
		return m_splinePath.GetPositionOnSpline (m_splineT);
	}
	
	public Quaternion  GetRotation (){
		return m_splinePath.GetOrientationOnSpline (m_splineT);
	}
	
	public float  GetSpeed (){
		return m_movementSpeed;
	}
	
	public void  SetSpeed ( float  speed  ){
		m_movementSpeed = speed;
		m_splineTPerSecond = m_movementSpeed / m_splinePath.Length;
	}
	
	public void  MoveAlongSpline (){
		m_splineT += m_splineTPerSecond * Time.fixedDeltaTime;
		if (m_splineT >= 1.0f)
		{
			if (m_loop)
				m_splineT %= 1.0f;
			else
			{
				m_splineT = 1.0f;
				if (m_actorController != null)
					m_actorController.OnSplinePathFinished ();
			}
		}
		if (m_hasCharacterController)
		{
			// Move takes a displacement, so the offset from the current position is passed rather
			// than the target point.
			var direction = m_splinePath.GetPositionOnSpline (m_splineT) - m_transform.position;
			m_characterController.Move (direction);
		}
		else
		{
			m_transform.position = m_splinePath.GetPositionOnSpline (m_splineT);
		}
		m_transform.rotation = m_splinePath.GetOrientationOnSpline (m_splineT);
		if (m_rotationFixDegrees != 0)
			m_transform.Rotate (0, m_rotationFixDegrees, 0);
	}

}
