/*
 * Applies speed, which defaults to 1, to the default clip of animationTarget once at Start.
 */
using UnityEngine;
using System;

[Serializable]
public class AnimationSpeed : MonoBehaviour
{
    public Animation animationTarget;
    public float speed;

    public AnimationSpeed()
    {
        speed = 1.0f;
    }

    public void Start()
    {
        animationTarget[animationTarget.clip.name].speed = speed;
    }
}
