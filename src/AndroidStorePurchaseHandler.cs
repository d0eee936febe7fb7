/*
 * Forwards purchase and restore requests to StoreBilling, naming the distribution channel given at
 * construction and passing the purchase manager's game object.
 */
using UnityEngine;

[System.Serializable]
public class AndroidStorePurchaseHandler : PurchaseHandler {
	AndroidDistributionChannel m_channel;

	public AndroidStorePurchaseHandler(AndroidDistributionChannel channel) {
		m_channel = channel;
	}

	public override void PurchaseProduct(string productId) {
		StoreBilling.purchaseProduct(m_channel.ToString(), productId, m_purchaseManager.gameObject);
	}

	public override void RestoreCompletedTransactions() {
		StoreBilling.restoreTransactions(m_channel.ToString(), m_purchaseManager.gameObject);
	}
}
