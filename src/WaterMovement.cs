/*
 * Slides the water texture diagonally back and forth between offsets 0 and 0.05, one sweep every
 * five seconds.
 */
using UnityEngine;


[System.Serializable]
public class WaterMovement : MonoBehaviour {
	public Renderer m_waterSurface;


	
	public	void Update (){
		var t = Mathf.PingPong (Time.time * 0.2f, 1.0f) * 0.05f;
		m_waterSurface.material.mainTextureOffset = new Vector2 (t, t);
	}

}
