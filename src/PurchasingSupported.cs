/// <summary>
/// Purchasing support status: yes, no, still pending, or unable to save.
/// </summary>
public enum PurchasingSupported
{
	True,
	False,
	Pending,
	UnableToSave
}
