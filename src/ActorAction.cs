/*
 * Holds one timed step an actor runs: its type, trigger time and duration, plus movement,
 * animation, sound, translation, rotation and camera fields that Levels fills according to the
 * type.
 */
using UnityEngine;

[System.Serializable]
public class ActorAction {
	public ActorActionType m_actionType;
	public float m_triggerTime;
	[HideInInspector]
	public float m_actualTriggerTime;
	public float m_movementSpeed;
	public float m_actionDuration;
	public string m_animationName;
	public float m_animationStartTime;
	public float m_animationSpeed;
	public int m_animationLayer;
	public WrapMode m_animationWrapMode;
	public AnimationBlendMode m_animationBlendMode;
	public AudioClip m_soundClip;
	public Vector3 m_translationOffset;
	public Vector3 m_rotationDegrees;
	public float m_cameraZoomDistance;
	public float m_cameraHeightDistance;
	public float m_cameraOrbitDegrees;
	public float m_cameraLookDamping;
}
