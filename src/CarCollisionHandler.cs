/*
 * Handles a car's trigger touching another car, where each collider sits on a child of an object
 * that holds a SplinePathFollower. Cars on different paths play the other car's honk, but only
 * when this car is the primary actor. Cars on the same path both end up at the lower of their two
 * speeds, so the faster one cannot pass.
 */
using UnityEngine;

[System.Serializable]
public class CarCollisionHandler : MonoBehaviour {

	///////////////////
	// Internal Data
	///////////////////

	private SplinePathFollower m_splinePathFollower;

	// Use this for initialization
	public virtual void Awake ()
    {
		// Requires a parent with SplinePathFollower, which every trigger reads.
		m_splinePathFollower = (SplinePathFollower) transform.parent.GetComponent(typeof(SplinePathFollower));
	}
	
	public virtual void OnTriggerEnter(Collider otherCollider)
	{
		Transform otherColliderParentTransform = otherCollider.transform.parent;

		if(null == otherColliderParentTransform) return;

		SplinePathFollower otherSplinePathFollower = (SplinePathFollower) otherColliderParentTransform.GetComponent(typeof(SplinePathFollower));

		if(null == otherSplinePathFollower)
		{
			return;
		}

        if (otherSplinePathFollower.m_splinePath != m_splinePathFollower.m_splinePath)
        {
			ActorController ownerActorController = (ActorController) transform.parent.GetComponent(typeof(ActorController));

			if(null == ownerActorController) return;

			if(!ownerActorController.m_isPrimaryActor) return;

			ActorController otherActorComponent = (ActorController) otherSplinePathFollower.transform.GetComponent(typeof(ActorController));

			if(null == otherActorComponent) return;

			otherActorComponent.PlayPassingHonk();
		}else{
			float speed = m_splinePathFollower.GetSpeed();
			float otherSpeed = otherSplinePathFollower.GetSpeed();

			// Example: 10 against 6 sets this car to 6; on a tie the other car is set to the same
			// speed.
			if(otherSpeed < speed)
			{
				m_splinePathFollower.SetSpeed(otherSpeed);
			}else{
				otherSplinePathFollower.SetSpeed(speed);
			}
		}
	}
}
