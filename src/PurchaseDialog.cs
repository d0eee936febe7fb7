/*
 * Toggles a purchase panel against the puzzle list and info button, filling in its two texts the
 * first time it is shown. Purchase and restore hide the panel and pass the request to a
 * PuzzlePurchaseManager found by tag; if no object has that tag, nothing further happens.
 */
using UnityEngine;

[System.Serializable]
public class PurchaseDialog : MonoBehaviour {
	
	public GameObject m_puzzleList;
	public GameObject m_infoButton;

	public SpriteText m_restoreText;
	public SpriteText m_descriptionText;
	
	private GameObject m_gameObject;
	PositionGUIByWorldPoint m_screenPlacement;
	
	private bool m_awake = false;
	
	public virtual void Awake() {
		m_awake = true;
		
		m_gameObject = this.gameObject;
		m_screenPlacement = (PositionGUIByWorldPoint) GetComponent(typeof(PositionGUIByWorldPoint));
	}
	
	public virtual void SetIsDisplayed(bool isDisplayed) {
		// Awake may not have run yet, so the first call runs it by hand and sets the texts once.
		if(!m_awake) {
			Awake();
			
			//since this gameobject is always enabled, we can run some of our setup code in here
			m_descriptionText.Text = "Unlock all puzzles and\nremove advertisements?";
			m_descriptionText.UpdateCamera();
			
			m_restoreText.Text = "Already purchased?\nRestore your access!";
			m_restoreText.UpdateCamera();
		}
		
		m_gameObject.SetActiveRecursively(isDisplayed);
		
		if(isDisplayed) m_screenPlacement.ForceStart();
		
		m_puzzleList.SetActiveRecursively(!isDisplayed);
		m_infoButton.SetActiveRecursively(!isDisplayed);
	}
	
	public virtual void CancelButtonClicked() {
		SetIsDisplayed(false);
	}
	
	public virtual void PurchaseButtonClicked() {
		SetIsDisplayed(false);
		
		// FindWithTag returns null when no active object has the tag, hence the check.
		GameObject go = GameObject.FindWithTag("PuzzlePurchaseManager");

		if(null != go) {
			//the purchase manager GameObject is responsible for doing the actual purchasing when the user indicates they want to upgrade
			PuzzlePurchaseManager purchaseManager = (PuzzlePurchaseManager) go.GetComponent(typeof(PuzzlePurchaseManager));
	        // The coroutine is started on the manager, since this dialog's object was just
	        // deactivated and could not run it.
	        purchaseManager.StartCoroutine(purchaseManager.StartPurchasing());
		}
	}
	
	public virtual void RestoreButtonClicked() {
		SetIsDisplayed(false);

		GameObject go = GameObject.FindWithTag("PuzzlePurchaseManager");
		
		if(null != go) {
			((PuzzlePurchaseManager) go.GetComponent(typeof(PuzzlePurchaseManager))).RestoreCompletedTransactions();
		}
	}
}
