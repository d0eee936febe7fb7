/*
 * Drives one scripted actor. Awake creates its audio sources and sorts both action lists by
 * trigger offset, and Start fetches the shared audio wrappers and, unless this is the primary
 * actor, calls Init to place it on its spline path and apply a pose. Once PlaySequence stamps
 * absolute trigger times, FixedUpdate launches every due action as a coroutine, drawing from the
 * timed list and, after OnSplinePathFinished, from the path-finished list. Camera and
 * background-music actions run only on the primary actor, which also reloads level 0 once both
 * lists are spent and the background audio has stopped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
public class ActorController : MonoBehaviour
{
    // Locals
    private Transform m_transform;
    private SplinePathFollower m_splinePathFollower;
    private CameraController m_cameraController;
    private float m_sequenceStartTime;
    private bool m_sequencePlaying;
    /// <summary>
    /// Cursor into m_actorActions; entries before it have already been launched.
    /// </summary>
    private int m_nextActionIndex;
    /// <summary>
    /// Cursor into m_onPathFinishedActions, advanced only after m_pathFinished is set.
    /// </summary>
    private int m_pathActionIndex;
    /// <summary>
    /// Set by OnSplinePathFinished; until then the path-finished actions are never returned.
    /// </summary>
    private bool m_pathFinished;
    private AudioSource m_actorPressedSource;
    private AudioSource m_passingHonkSource;
    private AudioSource m_oneShotSource;
    private AudioWrapper m_audioWrapper;
    private BackgroundAudioWrapper m_backgroundAudioWrapper;

    // Properties
    [HideInInspector] public bool m_isPrimaryActor;
    public float m_rotationFixDegrees;
    public string m_poseAnimation;
    public float m_poseAnimationTime;
    public AudioClip m_actorSound;
    public ActorAction[] m_actorActions;
    public ActorAction[] m_onPathFinishedActions;

    //
    // Initialization
    //

    public void Awake()
    {
        m_transform = transform;
        m_splinePathFollower = (SplinePathFollower)GetComponent(typeof(SplinePathFollower));
        m_cameraController = (CameraController)Camera.mainCamera.GetComponent(typeof(CameraController));
        m_sequencePlaying = false;
        m_pathFinished = false;
        m_nextActionIndex = 0;
        m_pathActionIndex = 0;

        // Each of the three sources sits on its own child object so a press sound, a honk and
        // one-shot action sounds can play without cutting each other off; the first two share
        // m_actorSound.
        GameObject actorPressedAudioObject = new GameObject("ActorPressedAudio");
        actorPressedAudioObject.transform.parent = m_transform;
        m_actorPressedSource = (AudioSource)actorPressedAudioObject.AddComponent(typeof(AudioSource));
        m_actorPressedSource.clip = m_actorSound;
        m_actorPressedSource.playOnAwake = false;
        m_actorPressedSource.loop = false;

        GameObject passingHonkAudioObject = new GameObject("PassingHonkAudio");
        passingHonkAudioObject.transform.parent = m_transform;
        m_passingHonkSource = (AudioSource)passingHonkAudioObject.AddComponent(typeof(AudioSource));
        m_passingHonkSource.clip = m_actorSound;
        m_passingHonkSource.playOnAwake = false;
        m_passingHonkSource.loop = false;

        GameObject oneShotAudioObject = new GameObject("OneShotAudio");
        oneShotAudioObject.transform.parent = m_transform;
        m_oneShotSource = (AudioSource)oneShotAudioObject.AddComponent(typeof(AudioSource));
        m_oneShotSource.playOnAwake = false;
        m_oneShotSource.loop = false;

        // Sorting by the m_triggerTime offset lets GetAvailableAction look only at the entry under
        // each cursor, since later entries can never be due earlier.
        Array.Sort(m_actorActions, CompareActionTimes);
        Array.Sort(m_onPathFinishedActions, CompareActionTimes);
    }


    public virtual void Init()
    {
        if (null != m_splinePathFollower)
        {
            // Initialize position and rotation based on spline path
            m_splinePathFollower.SnapToPoint(m_transform.position);
            m_transform.position = m_splinePathFollower.GetPosition();
            m_transform.rotation = m_splinePathFollower.GetRotation();
        }

        // Extra yaw in degrees applied after the spline rotation; zero leaves the spline
        // orientation unchanged.
        if (0 != m_rotationFixDegrees)
            m_transform.Rotate(0, m_rotationFixDegrees, 0);

        CharacterController characterController = (CharacterController)GetComponent(typeof(CharacterController));
        if (null != characterController)
            characterController.Move(new Vector3(0,0,.01f));

        // An empty name skips posing; otherwise the clip is jumped to m_poseAnimationTime, sampled
        // once so the actor takes that frame, and stopped so it does not keep playing.
        if (!m_poseAnimation.Equals(string.Empty))
        {
            animation[m_poseAnimation].time = m_poseAnimationTime; // Set pose time
            animation.Play(m_poseAnimation); // sample animation
            animation.Sample();
            animation.Stop(m_poseAnimation);            
        }
    }


    public void Start()
    {
        GameControl gameControl =
            (GameControl)GameObject.FindWithTag("GameControl").GetComponent(typeof(GameControl));
        m_audioWrapper = gameControl.m_audioWrapper;
        m_backgroundAudioWrapper = gameControl.m_backgroundAudioWrapper;

        // The primary actor skips Init here.
        if (this == gameControl.m_primaryActor)
            return;
        else
            Init();
    }


    //
    // Per frame Update
    //

    public void FixedUpdate()
    {
        // Nothing is scheduled until PlaySequence has stamped absolute trigger times.
        if (!m_sequencePlaying)
            return;

        ActorAction action;
        // Each call returns at most one due action, so the loop keeps asking until none is due;
        // several actions with the same time all start in the same step.
        for (action = GetAvailableAction();
             null != action;
             action = GetAvailableAction())
            StartCoroutine(RunAction(action));

        // Only the primary actor ends the sequence, and only after both lists are exhausted and
        // the background music has finished, for example after a StopBackgroundMusic fade; other
        // actors keep stepping with nothing left to run.
        if (m_nextActionIndex >= m_actorActions.Length &&
            m_pathActionIndex >= m_onPathFinishedActions.Length &&
            m_isPrimaryActor &&
            !m_backgroundAudioWrapper.IsPlaying())
        {
            OnSequenceEnded();
            m_sequencePlaying = false;
        }
    }



    //
    // ActorController methods and coroutines
    //

    public void SetPrimaryActor(bool isPrimary)
    {
        m_isPrimaryActor = isPrimary;
    }
    
    public bool IsPrimaryActor()
    {
        return m_isPrimaryActor;
    }


    public bool IsSequencePlaying()
    {
        return m_sequencePlaying;
    }


    public ActorAction GetAvailableAction()
    {
        ActorAction action = null;

        // The timed list is checked first; if its next entry is not yet due, the path-finished
        // list still gets a chance in the same call.
        if (m_nextActionIndex < m_actorActions.Length)
        {
            action = m_actorActions[m_nextActionIndex];
            // m_actualTriggerTime is absolute fixed time; e.g. a 2.5 s offset in a sequence
            // started at fixedTime 10 fires once fixedTime reaches 12.5.
            if (action.m_actualTriggerTime <= Time.fixedTime)
            {
                ++m_nextActionIndex;
                return action;
            }
        }

        if (m_pathFinished && m_pathActionIndex < m_onPathFinishedActions.Length)
        {
            action = m_onPathFinishedActions[m_pathActionIndex];
            if (action.m_actualTriggerTime <= Time.fixedTime)
            {
                ++m_pathActionIndex;
                return action;
            }
        }

        return null;
    }


    public int CompareActionTimes(ActorAction action1, ActorAction action2)
    {
        // Orders by the relative m_triggerTime offset, ascending; equal offsets compare as 0, so
        // Array.Sort may leave them in either order.
        if (action1.m_triggerTime < action2.m_triggerTime)
            return -1;
        else if (action1.m_triggerTime > action2.m_triggerTime)
            return 1;
        else
            return 0;
    }


    public void PlaySequence()
    {
        m_sequencePlaying = true;

        // Only the timed list is stamped here; path-finished actions get their absolute times in
        // OnSplinePathFinished, relative to when the path ends.
        m_sequenceStartTime = Time.fixedTime;
        for (int i = 0; i < m_actorActions.Length; ++i)
            m_actorActions[i].m_actualTriggerTime = m_sequenceStartTime + m_actorActions[i].m_triggerTime;
    }


    public void PlayBackgroundMusic()
    {
        // Does nothing if the music is already playing, so repeated PlayBackgroundMusic actions do
        // not restart it.
        if (!m_backgroundAudioWrapper.IsPlaying())
        {
            m_backgroundAudioWrapper.SetLooping(true);
            m_backgroundAudioWrapper.Play();
        }
    }


    public IEnumerator StopBackgroundMusic()
    {
        if (m_backgroundAudioWrapper.IsPlaying())
        {
            float fadeDuration = 3f;
            // Looping is switched off and the fade is timed to the clip's last three seconds; e.g.
            // a 60 s clip waits until playback reaches 57 s.
            float fadePosition = m_backgroundAudioWrapper.GetClipLength() - fadeDuration;
            float startingVolume = m_backgroundAudioWrapper.GetVolume();
            const float endingVolume = 0;

            m_backgroundAudioWrapper.SetLooping(false);

            while (m_backgroundAudioWrapper.GetPlaybackTime() < fadePosition)
                yield return null;

            // If playback is already past the fade point, the fade shortens to what is left: at
            // 58.5 s of 60 the fade lasts 1.5 s.
            fadeDuration = Mathf.Min(fadeDuration,
                                     m_backgroundAudioWrapper.GetClipLength() 
                                     - m_backgroundAudioWrapper.GetPlaybackTime());
            float timeRemaining = fadeDuration;
            while (timeRemaining > 0)
            {
                // Volume moves linearly from the starting level towards zero as the remaining time
                // shrinks, one step per frame.
                m_backgroundAudioWrapper.SetVolume(
                    Mathf.Lerp(startingVolume, endingVolume, 1 - timeRemaining / fadeDuration));
                timeRemaining -= Time.deltaTime;
                yield return null;
            }
        }
    }


    public IEnumerator RunAction(ActorAction action)
    {
        // Every branch runs inside this coroutine; only Translate and Rotate wait across frames,
        // the rest finish at once or hand off to another coroutine.
        if (ActorActionType.SetMovementSpeed == action.m_actionType)
        {
            // Start coroutine, but don't wait for it to finish
            StartCoroutine(SetMovementSpeed(action.m_movementSpeed, action.m_actionDuration));
        }
        else if (ActorActionType.PlayAnimation == action.m_actionType)
        {
            string animationName = action.m_animationName;

            // The clip's state is configured from the action before CrossFade, so it blends in
            // from m_animationStartTime with the given speed, layer, wrap and blend modes.
            animation[animationName].time = action.m_animationStartTime;
            animation[animationName].speed = action.m_animationSpeed;
            animation[animationName].layer = action.m_animationLayer;
            animation[animationName].wrapMode = action.m_animationWrapMode;
            animation[animationName].blendMode = action.m_animationBlendMode;

            animation.CrossFade(action.m_animationName);
        }
        else if (ActorActionType.StopAnimation == action.m_actionType)
        {
            animation.Stop(action.m_animationName);
        }
        else if (ActorActionType.PlaySound == action.m_actionType)
        {
            m_audioWrapper.PlayOneShot(m_oneShotSource, action.m_soundClip);
        }
        else if (ActorActionType.Translate == action.m_actionType)
        {
            // Translate along X, Y, Z axes over time m_actionDuration

            float startTime = Time.time;
            float elapsedTime = 0f;
            float duration = action.m_actionDuration;
            float lerpT;
            Vector3 startPos = m_transform.position;
            // The offset is in the actor's local axes as they were when the action started; e.g.
            // (0, 0, 5) moves five units along its facing direction.
            Vector3 endPos = m_transform.position +
                             action.m_translationOffset.x * m_transform.right +
                             action.m_translationOffset.y * m_transform.up +
                             action.m_translationOffset.z * m_transform.forward;

            // Progress is measured from Time.time, so a 2 s move is halfway at 1 s regardless of
            // frame rate; the final assignment lands exactly on endPos even if the last frame
            // overshoots.
            while (elapsedTime < duration)
            {
                lerpT = elapsedTime / duration;
                m_transform.position = Vector3.Lerp(startPos, endPos, lerpT);

                yield return null;
                elapsedTime = Time.time - startTime;
            }

            m_transform.position = endPos;
        }
        else if (ActorActionType.Rotate == action.m_actionType)
        {
            // Rotate around X, Y, Z axes over action.m_actionDuration
            float duration = action.m_actionDuration;
            float timeRemaining = duration;
            // Rate per second, e.g. (0, 90, 0) over 0.5 s gives 180 degrees per second on Y.
            Vector3 degreesPerSec = action.m_rotationDegrees / duration;

            yield return null;

            while (timeRemaining > 0)
            {
                // Clamping the last step to timeRemaining keeps the total rotation equal to
                // m_rotationDegrees.
                m_transform.Rotate(degreesPerSec * Mathf.Min(Time.deltaTime, timeRemaining));
                timeRemaining -= Time.deltaTime;

                yield return null;
            }
        }
        else if (m_isPrimaryActor)
        {
            // Camera and background-music actions are ignored on any actor that is not primary.
            if (ActorActionType.MoveCamera == action.m_actionType)
            {
                StartCoroutine(m_cameraController.MoveCamera(
                    action.m_actionDuration,
                    action.m_cameraZoomDistance,
                    action.m_cameraHeightDistance,
                    action.m_cameraOrbitDegrees,
                    action.m_cameraLookDamping));
            }
            else if (ActorActionType.StopCamera == action.m_actionType)
            {
                StartCoroutine(m_cameraController.SmoothStopFollowing(action.m_actionDuration));
            }
            else if (ActorActionType.PlayBackgroundMusic == action.m_actionType)
            {
                PlayBackgroundMusic();
            }
            else if (ActorActionType.StopBackgroundMusic == action.m_actionType)
            {
                StartCoroutine(StopBackgroundMusic());
            }
        }
    }


    public IEnumerator SetMovementSpeed(float movementSpeed, float duration)
    {
        float timeRemaining = duration;
        float startingSpeed = m_splinePathFollower.GetSpeed();
        float currentSpeed = 0;

        // Speed is blended from its current value to the target in fixed-time steps; e.g. 0 to 10
        // over 1 s gives 5 halfway. A zero duration skips the loop and sets the target at once.
        while (timeRemaining > 0)
        {
            currentSpeed = Mathf.Lerp(startingSpeed, movementSpeed, 1 - timeRemaining / duration);
            m_splinePathFollower.SetSpeed(currentSpeed);
            SetTireRotationSpeed(currentSpeed);

            timeRemaining -= Time.fixedDeltaTime;

            yield return new WaitForFixedUpdate();
        }

        // Sets the exact target, since the loop's last Lerp stops one step short of it.
        m_splinePathFollower.SetSpeed(movementSpeed);
        SetTireRotationSpeed(movementSpeed);
    }


    public void SetTireRotationSpeed(float movementSpeed)
    {
        // Looked up on every call; without a TireRotation component the speed is simply not passed
        // to the tires.
        TireRotation tireRotation = (TireRotation)GetComponent(typeof(TireRotation));
        if (null != tireRotation)
            tireRotation.SetRotationSpeed(tireRotation.m_degreesPerVelocityUnit * movementSpeed);
    }

    //
    // Subclass overrides
    //

    public void OnSplinePathFinished()
    {
        // Path-finished offsets count from this moment, and the tire spin is set to zero.
        float currentTime = Time.fixedTime;
        SetTireRotationSpeed(0);

        for (int i = 0; i < m_onPathFinishedActions.Length; ++i)
            m_onPathFinishedActions[i].m_actualTriggerTime = currentTime + m_onPathFinishedActions[i].m_triggerTime;

        m_pathFinished = true;
    }


    public void OnSequenceEnded()
    {
        // Loads the first scene in the build settings.
        Application.LoadLevel(0);
    }


    public void OnActorPressed()
    {
        // A press while the sound is still playing is ignored rather than restarting it.
        if (!m_audioWrapper.IsPlaying(m_actorPressedSource))
            m_audioWrapper.Play(m_actorPressedSource);
    }


    public void PlayPassingHonk()
    {
        // Honks are suppressed unless this actor's sequence is running.
        if (!m_sequencePlaying)
            return;
            
        if (!m_audioWrapper.IsPlaying(m_passingHonkSource))
            m_audioWrapper.Play(m_passingHonkSource);
    }
}
