/*
 * Copies four orientation flags into Unity's autorotation settings at startup, then turns on
 * auto-rotation so the screen turns only to the allowed orientations.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class RotationFixer : MonoBehaviour 
{
	public bool m_landscapeLeft;
	public bool m_landscapeRight ;
	public bool m_portrait   ;//竖向
	public bool m_portraitUpsideDown  ;//倒立

	public RotationFixer()
	{
		m_landscapeLeft = true;
		m_landscapeRight = true;
	}
	

	public IEnumerator Start ()
	{
		Screen.autorotateToLandscapeLeft = m_landscapeLeft;
		Screen.autorotateToLandscapeRight = m_landscapeRight;
		Screen.autorotateToPortrait = m_portrait;
		Screen.autorotateToPortraitUpsideDown = m_portraitUpsideDown;
		// Start runs as a coroutine, so auto-rotation is switched on one second after the flags
		// are applied.
		yield return new WaitForSeconds(1);
		Screen.orientation = ScreenOrientation.AutoRotation;
	}
		

}
