/*
 * Reports density relative to 160 dpi, and a tablet test: a diagonal of at least 6.5 inches.
 */
using UnityEngine;

[System.Serializable]
public class DisplayMetrics : MonoBehaviour {
	public static float DpiScale {
		get { return Screen.dpi / 160f; }
	}

	public static bool IsTablet {
		get {
			float w = Screen.width;
			float h = Screen.height;
			return Mathf.Sqrt(w * w + h * h) / Screen.dpi >= 6.5f;
		}
	}
}
