/*
 * Scales a tk2d sprite once so that its size follows the puzzle camera's world units per screen
 * pixel.
 */
using UnityEngine;

[System.Serializable]
public class AutoScaleSprite : MonoBehaviour {

	
	///////////////////
	// Internal Data
	///////////////////

    [HideInInspector]
	public float m_pixelScale;

	private bool m_started;
	
	public AutoScaleSprite()
	{
		m_pixelScale = 1f;
	}

	// Use this for initialization
	public virtual void ForceStart () 
	{
		if(m_started) return;
		m_started = true;
		
		// An orthographic camera spans 2 × orthographicSize world units over Screen.height pixels,
		// e.g. size 5 at 1000 px gives 0.01.
		m_pixelScale = (2 * GameControl.s_instance.m_puzzleCamera.orthographicSize / Screen.height);
		
		tk2dSprite spriteComp = (tk2dSprite) GetComponent(typeof(tk2dSprite));
		spriteComp.scale = new Vector3(spriteComp.scale.x * m_pixelScale, spriteComp.scale.y * m_pixelScale, 1);
	}

	public virtual void Start () 
	{
		ForceStart();
	}
}
