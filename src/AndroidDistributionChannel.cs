/// <summary>
/// Store build targets for Android releases.
/// </summary>
public enum AndroidDistributionChannel
{
	GooglePlay,		// channel Google Play store
	AmazonAppStore	// channel Amazon Appstore
} 
