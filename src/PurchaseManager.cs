/*
 * Creates an Android store purchase handler for the build's distribution channel in Awake, then in
 * Start asks StoreBilling whether billing works, and OnBillingSupported passes the answer to the
 * handler. The purchase callbacks only log here and are virtual, and OnDestroy destroys the
 * handler.
 */
using UnityEngine;

[System.Serializable]
public class PurchaseManager : MonoBehaviour {
	protected PurchaseHandler m_purchaseHandler;

	public virtual void Awake() {
		m_purchaseHandler = new AndroidStorePurchaseHandler(BuildSettings.ANDROID_DISTRIBUTION_CHANNEL);
		m_purchaseHandler.Initialize(this);
	}

	public virtual void Start() {
		StoreBilling.checkBillingSupported(BuildSettings.ANDROID_DISTRIBUTION_CHANNEL.ToString(), gameObject);
	}

	public void OnBillingSupported(bool supported) {
		m_purchaseHandler.OnPurchasingSupported(supported);
	}

	public virtual void OnPurchaseSucceeded(string productId) {
		Debug.Log("PurchaseManager: purchase succeeded: " + productId);
	}

	public virtual void OnPurchaseFailed(string productId) {
		Debug.Log("PurchaseManager: purchase failed: " + productId);
	}

	public virtual void OnPurchaseRestored(string productId) {
		Debug.Log("PurchaseManager: purchase restored: " + productId);
	}

	public virtual void OnDestroy() {
		m_purchaseHandler.Destroy();
	}
}
