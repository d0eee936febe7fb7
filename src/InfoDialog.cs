/*
 * Toggles an info panel, always showing either it or the puzzle list and info button, never both.
 * Three buttons open another app's store page, choosing the link by
 * BuildSettings.ANDROID_DISTRIBUTION_CHANNEL.
 */
using UnityEngine;

[System.Serializable]
public class InfoDialog : MonoBehaviour {
	
	public GameObject m_puzzleList;
	public GameObject m_infoButton;
	
	private GameObject m_gameObject;
	PositionGUIByWorldPoint m_screenPlacement;
	
	private bool m_awake = false;
	
	public virtual void Awake() {
		m_awake = true;
		
		m_gameObject = this.gameObject;
		m_screenPlacement = (PositionGUIByWorldPoint) GetComponent(typeof(PositionGUIByWorldPoint));
	}
	
	public virtual void SetIsDisplayed(bool isDisplayed) {
		// SetIsDisplayed can be called before Unity has run Awake (e.g. while the object is
		// inactive), so it runs it by hand; m_awake stops a second run.
		if(!m_awake) Awake();
		
		m_gameObject.SetActiveRecursively(isDisplayed);
		
		// ForceStart places the panel only once, on the first display.
		if(isDisplayed) m_screenPlacement.ForceStart();
		
		m_puzzleList.SetActiveRecursively(!isDisplayed);
		m_infoButton.SetActiveRecursively(!isDisplayed);
	}
	
	public virtual void InfoButtonClicked() {
		SetIsDisplayed(true);
	}
	
	public virtual void CloseButtonClicked() {
		SetIsDisplayed(false);
	}
	
	public virtual void AnimalsButtonClicked() {
		// The app-store link is used for that channel, the market link for every other one.
		if(BuildSettings.ANDROID_DISTRIBUTION_CHANNEL == AndroidDistributionChannel.AmazonAppStore) Application.OpenURL("amzn://apps/android?p=com.dalribex.atp.animals");
		else Application.OpenURL("market://details?id=com.dalribex.atp.animals");
	}
	
	public virtual void CarsButtonClicked() {
		if(BuildSettings.ANDROID_DISTRIBUTION_CHANNEL == AndroidDistributionChannel.AmazonAppStore) Application.OpenURL("amzn://apps/android?p=com.dalribex.atp.cars");
		else Application.OpenURL("market://details?id=com.dalribex.atp.cars");
	}
	
	public virtual void FishButtonClicked() {
		if(BuildSettings.ANDROID_DISTRIBUTION_CHANNEL == AndroidDistributionChannel.AmazonAppStore) Application.OpenURL("amzn://apps/android?p=com.dalribex.atp.fish");
		else Application.OpenURL("market://details?id=com.dalribex.atp.fish");
	}
}
