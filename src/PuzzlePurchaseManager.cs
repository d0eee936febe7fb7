/*
 * Sells one product that unlocks every puzzle: StartPurchasing is a coroutine that waits a frame
 * at a time while support is pending and buys only when it is True, and a successful purchase or a
 * restore saves the unlock and tells an AdManager, if one exists.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PuzzlePurchaseManager : PurchaseManager {
	public const string UNLOCK_ALL_PUZZLES_PRODUCT_ID = "unlock_all_puzzles";

	public IEnumerator StartPurchasing() {
		while(m_purchaseHandler.m_purchasingSupported == PurchasingSupported.Pending) yield return null;

		if(m_purchaseHandler.m_purchasingSupported == PurchasingSupported.True) {
			m_purchaseHandler.PurchaseProduct(UNLOCK_ALL_PUZZLES_PRODUCT_ID);
		} else if(m_purchaseHandler.m_purchasingSupported == PurchasingSupported.False) {
			Debug.Log("PuzzlePurchaseManager: purchasing is not supported.");
		} else {
			Debug.Log("PuzzlePurchaseManager: purchases can't be saved, so purchasing is refused.");
		}
	}

	public void RestoreCompletedTransactions() {
		m_purchaseHandler.RestoreCompletedTransactions();
	}

	public override void OnPurchaseSucceeded(string productId) {
		base.OnPurchaseSucceeded(productId);
		UnlockAllPuzzles();
	}

	public override void OnPurchaseRestored(string productId) {
		base.OnPurchaseRestored(productId);
		UnlockAllPuzzles();
	}

	void UnlockAllPuzzles() {
		DataStorage.SetAllPuzzlesUnlocked(true);

		AdManager adManager = (AdManager) FindObjectOfType(typeof(AdManager));
		if(null != adManager) adManager.UserPurchasedUpgrade();
	}
}
