/*
 * Divides the UIManager's drag threshold by the display's DPI scale at start, e.g. 20 at scale 2
 * becomes 10.
 */
using System;

using UnityEngine;

[System.Serializable]
public class DPIScaleUIManager : MonoBehaviour
{
    // Use this for initialization
    public virtual void Start()
    {
        UIManager uiManager = (UIManager)this.GetComponent(typeof(UIManager));

        uiManager.dragThreshold = uiManager.dragThreshold / DisplayMetrics.DpiScale;
    }
}
