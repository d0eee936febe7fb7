using UnityEngine;

/// <summary>
/// A base class with no-op store calls, meant to be overridden per store.
/// </summary>
[System.Serializable]
public class PurchaseHandler {
	
	public PurchaseManager m_purchaseManager;
	
	public PurchasingSupported m_purchasingSupported;
	
	public bool m_productListReturned;
	
    //
    // The subclass is responsible for implementing the following API.
    //

    public virtual void Initialize(PurchaseManager purchaseManager) {
		m_purchaseManager = purchaseManager;
		// Purchasing stays Pending until OnPurchasingSupported reports back.
		m_purchasingSupported = PurchasingSupported.Pending;
		m_productListReturned = false;
	}

    public virtual void Destroy() {
    }

    public virtual void PurchaseProduct(string productId) {
    }

    public virtual void RestoreCompletedTransactions() {
    }

    public virtual void RequestProductList(string productIdList) {
    }

    // This method is called by PurchaseManager to notify the handler when it is safe to interact with TStore.
    // The parameter is true if TStore purchasing services are available.
    public virtual void OnPurchasingSupported(bool supported) {
		if(!supported) m_purchasingSupported = PurchasingSupported.False;
		else if(!DataStorage.CanWriteFiles()) {
			Debug.Log("PurchaseManager | DataStorage: Unable to write files. User's purchases cannot be recorded!");
			m_purchasingSupported = PurchasingSupported.UnableToSave;
		} else m_purchasingSupported = PurchasingSupported.True;
    }

    public virtual void ResetProductList() {
		m_productListReturned = false;
	}

    public virtual bool ShouldRequeryProductsWhenOpeningStore() {
		// By default the product list is fetched once and not requested again each time the store
		// opens.
		return false;
	}
}
