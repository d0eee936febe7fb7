/*
 * Moves a camera by the target transform's per-step displacement and can run timed zoom, height
 * and orbit moves around a look point at the target's centre. FixedUpdate shifts the camera
 * itself, while MoveCamera translates and rotates its parent, so MoveCamera needs a parent.
 * SetTargetTransform must run before FixedUpdate or MoveCamera, since both read the target or its
 * look point. SmoothStopFollowing ramps down how much of the target's motion is copied.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CameraController : MonoBehaviour {

    ///////////////////
    // Config Options
    ///////////////////
	
	public Transform m_targetTransform;
    public Vector3 m_lookCenterOffset;

    ///////////////////
    // Internal Data
    ///////////////////
	
	private Transform m_transform;
	private Transform m_cameraHolder;

	private Vector3 m_targetPosition;
	private Transform m_lookTransform;

	/// <summary>
	/// Fraction of each step's target displacement applied to the camera: 1 follows fully and 0
	/// stops following.
	/// </summary>
	private float m_followingCoefficent;

	// Use this for initialization
	public virtual void Start ()
    {
		m_transform = transform;
		m_cameraHolder = m_transform.parent;

		m_followingCoefficent = 1.0f;

		if(null != m_targetTransform) SetTargetTransform(m_targetTransform);
	}
	
    public virtual void SetTargetTransform(Transform targetTransform)
    {
		m_targetTransform = targetTransform;
		m_targetPosition = targetTransform.position;
		
		
		// A new look target is created on every call and parented to the target, so it moves with
		// it; the previous one is destroyed.
		if(null != m_lookTransform) Destroy(m_lookTransform.gameObject);
		m_lookTransform = new GameObject("CameraLookTarget").transform;
		m_lookTransform.parent = m_targetTransform;
		SetLookTransformPosition();
	}
	
	public virtual void SetLookTransformPosition()
	{
		CharacterController cc = (CharacterController) m_targetTransform.GetComponent(typeof(CharacterController));
		
		if(null != cc)
		{
			// Aims at the controller's center plus the configured offset.
			m_lookTransform.position = m_targetPosition + cc.center + m_lookCenterOffset;
		}else {
			
			Collider targetCollider = (Collider) m_targetTransform.GetComponentInChildren(typeof(Collider));
			
			//multiple colliders
			if(null != targetCollider)
			{
				// With colliders present, aims at the centre of the box that encloses all of them.
				m_lookTransform.position = GetBounds(m_targetTransform.gameObject).center + m_lookCenterOffset;
			}else{//no colliders
				m_lookTransform.position = m_targetPosition + m_lookCenterOffset;
			}
		}
	}
	
	public static Bounds GetBounds(GameObject obj)
	{
    	// Starts from one collider's bounds so that Encapsulate grows a real box rather than one
    	// at the origin; the caller checks that a collider exists.
    	Bounds bounds = ((Collider) obj.GetComponentInChildren(typeof(Collider))).bounds;
    	Collider[] colliders = obj.GetComponentsInChildren<Collider>();
		foreach (Collider col in colliders)
    	{
    		bounds.Encapsulate(col.bounds);
    	}
    return bounds;
		
	}
	
    public virtual void FixedUpdate ()
    {
        // Adds the target's movement since the last step times the coefficient, e.g. target moved
        // 2 units at coefficient 0.5, so the camera moves 1 unit.
        m_transform.position += (m_targetTransform.position - m_targetPosition) * m_followingCoefficent;
		
		// Recorded every step, even at coefficient 0, so each step only sees movement since the
		// previous one.
		m_targetPosition = m_targetTransform.position;
    }
	
	//LERP follwing coefficent from 1->0
	public virtual IEnumerator SmoothStopFollowing(float duration)
	{
		float timeRemaining = duration;
		
		while(timeRemaining > 0)
		{
			// Example: duration 1 and fixedDeltaTime 0.02 give 1, 0.98, 0.96 and so on down to
			// about 0.02, then 0 after the loop.
			m_followingCoefficent = timeRemaining / duration;

			timeRemaining-= Time.fixedDeltaTime;

			yield return new WaitForFixedUpdate();
		}
		
		m_followingCoefficent = 0;
		
	
	
	}
	
	//Move camera along relative axis
	//Zoom -> Z axis
	//Height -> Y axis
	//Orbit -> X/Z axis
	//Lookdamping -> 'rotate speed'
	public virtual IEnumerator MoveCamera(float duration, float zoomDistance, float heightDistance, float orbitDegrees, float lookDamping)
	{	
		float finishTime = Time.fixedTime + duration;
		
		// Per-second rates applied as rate × fixedDeltaTime each step, so the three arguments are
		// totals spread over duration.
		float zoomSpeed = zoomDistance/duration;
		float heightSpeed = heightDistance/duration;
		float orbitSpeed = orbitDegrees/duration;
		
		while(Time.fixedTime <= finishTime)
		{	
			if(zoomSpeed != 0) m_cameraHolder.Translate(Vector3.forward * zoomSpeed * Time.fixedDeltaTime);
			if(heightSpeed != 0) m_cameraHolder.Translate(Vector3.up * heightSpeed * Time.fixedDeltaTime);
			// Orbits the holder about the look point's up axis.
			if(orbitSpeed != 0) m_cameraHolder.RotateAround(m_lookTransform.position, m_lookTransform.up, orbitSpeed * Time.fixedDeltaTime);
			
			Quaternion wantedRotation = Quaternion.LookRotation(m_lookTransform.position - m_transform.position);
			
			// Turns part of the way toward the look point each step; a larger lookDamping turns
			// faster.
			m_transform.rotation = Quaternion.Slerp(m_transform.rotation, wantedRotation, Time.fixedDeltaTime * lookDamping);
			
			yield return new WaitForFixedUpdate();

		}
	}
}
