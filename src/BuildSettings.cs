/*
 * Holds the Android store this build targets, read by channel checks.
 */
using UnityEngine;

[System.Serializable]
public class BuildSettings : MonoBehaviour {
	
	[System.NonSerialized]
	public static AndroidDistributionChannel ANDROID_DISTRIBUTION_CHANNEL = AndroidDistributionChannel.GooglePlay;	
}
