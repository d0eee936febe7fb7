// Stand-in for the FingerGestures touch plugin: its three events, raised by the host for finger 0.
using UnityEngine;

public static class FingerGestures
{
    public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
    public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
    public delegate void DragMoveEventHandler(Vector2 fingerPos, Vector2 delta);

    public static event FingerDownEventHandler OnFingerDown;
    public static event FingerUpEventHandler OnFingerUp;
    public static event DragMoveEventHandler OnDragMove;

    static Vector2 s_lastPos;
    static float s_downTime;

    public static void RaiseFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        s_lastPos = fingerPos;
        s_downTime = Time.time;
        if (OnFingerDown != null) OnFingerDown(fingerIndex, fingerPos);
    }

    public static void RaiseDragMove(Vector2 fingerPos)
    {
        Vector2 delta = fingerPos - s_lastPos;
        s_lastPos = fingerPos;
        if (OnDragMove != null) OnDragMove(fingerPos, delta);
    }

    /// <summary>
    /// Reports the last raised position and Time.time since the last finger-down, not a real
    /// touch's.
    /// </summary>
    public static void RaiseFingerUp(int fingerIndex)
    {
        if (OnFingerUp != null) OnFingerUp(fingerIndex, s_lastPos, Time.time - s_downTime);
    }
}
