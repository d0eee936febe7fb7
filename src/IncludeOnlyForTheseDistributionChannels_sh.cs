/*
 * Deactivates its game object and children when the build's Android channel matches a channel
 * flagged here, checking at Start and on each enable.
 */
using UnityEngine;

[System.Serializable]
public class IncludeOnlyForTheseDistributionChannels_sh : MonoBehaviour {

	///////////////////
	// Config Options
	///////////////////
	
	public bool m_disableOnGooglePlay;
	public bool m_disableOnAmazonAppstore;
	public bool m_disableOnAppleAppStore;
	
	//////////////////
	// Setup
	//////////////////
	
	// Use this for initialization
	public virtual void Start () {
		
		DisableByPlatform();
	}
	
	// Use this for initialization
	public virtual void OnEnable () 
	{	
		DisableByPlatform();
	}
	
	//////////////////
	// Master Methods
	//////////////////
	
	public virtual void DisableByPlatform()
	{
		if(m_disableOnGooglePlay && (AndroidDistributionChannel.GooglePlay == BuildSettings.ANDROID_DISTRIBUTION_CHANNEL))
		{
			// SetActiveRecursively(false) also turns off every child; if the object is
			// reactivated, OnEnable runs the check again.
			gameObject.SetActiveRecursively(false);
		}else if(m_disableOnAmazonAppstore && (AndroidDistributionChannel.AmazonAppStore == BuildSettings.ANDROID_DISTRIBUTION_CHANNEL)){
			gameObject.SetActiveRecursively(false);
		}
	}
}
