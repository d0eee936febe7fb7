using UnityEngine;
using System;

[Serializable]
public class AdManager : MonoBehaviour
{
    public Transform m_androidAdManagerPrefab;

    // Locals
    private bool m_userPurchasedUpgrade;
    private bool m_adsShowing;
    private Transform m_bannerObject;

    // Statics
    [NonSerialized]
    private static string ANDROID_PUBLISHER_ID = "YOUR_ANDROID_PUBLISHER_ID";
    [NonSerialized]
    private static string IPHONE_PUBLISHER_ID = "YOUR_IPHONE_PUBLISHER_ID";
    [NonSerialized]
    private static string IPAD_PUBLISHER_ID = "YOUR_IPAD_PUBLISHER_ID";
    [NonSerialized]
    private static bool s_firstInstanceCreated;

    // Locals
    private bool m_isFirstInstance;


    //
    // Initialization
    //

    public void Awake()
    {
        // Only the first AdManager survives; later copies made when a scene reloads destroy
        // themselves so ads are shown once.
        if (s_firstInstanceCreated)
        {
            UnityEngine.Object.Destroy(gameObject);
            return;
        }

        s_firstInstanceCreated = true;
        m_isFirstInstance = true;
        // Kept across scene loads so it can show the banner on the main menu (level 0) and remove
        // it elsewhere.
        DontDestroyOnLoad(this);

        m_userPurchasedUpgrade = DataStorage.AreAllPuzzlesUnlocked();
        m_adsShowing = false;
    }

    public void Start()
    {
        if (!m_userPurchasedUpgrade)
            ShowAds();
    }

    public void OnLevelWasLoaded(int levelIndex)
    {
        if (!m_isFirstInstance)
            return; // Return if this is not the first instance

        if (0 == levelIndex) // if we're at the main menu
        {
            if (!m_userPurchasedUpgrade)
                ShowAds();
        }
        else // if we're not at the main menu
        {
            if (m_adsShowing)
                DestroyAds();
        }
    }


    //
    // Public Methods
    //
    
    public void OnApplicationFocus(bool focus)
    {
        // when application resumes from background
        if (focus && m_adsShowing && m_userPurchasedUpgrade)
            DestroyAds();
    }

    public void UserPurchasedUpgrade()
    {
        m_userPurchasedUpgrade = true;

        if (m_adsShowing)
            DestroyAds();
    }

    public void ShowAds()
    {
        m_adsShowing = true;

        m_bannerObject =
            (Transform)Instantiate(m_androidAdManagerPrefab, Vector3.zero, Quaternion.identity);
            
        m_bannerObject.parent = transform;

        AdMobAndroid.init(ANDROID_PUBLISHER_ID);

        AdMobAndroidAd bannerSize;
        // Wider banner formats are chosen only on tablets whose screen is wide enough: 468 to 727
        // pixels gets IABBanner, 728 or more gets IABLeader.
        if (DisplayMetrics.IsTablet && Screen.width >= 468)
        {
            if (Screen.width < 728)
                bannerSize = AdMobAndroidAd.IABBanner;
            else
                bannerSize = AdMobAndroidAd.IABLeader;
        }
        else
        {
            bannerSize = AdMobAndroidAd.Banner;
        }

        AdMobAndroid.createBanner(bannerSize, AdMobAdPlacement.BOTTOM);
    }

    /// <summary>
    /// Clears the flag, removes the banner and destroys the prefab instance; a later ShowAds
    /// creates both again unless the upgrade was bought.
    /// </summary>
    public void DestroyAds()
    {
        m_adsShowing = false;

        AdMobAndroid.destroyBanner();
        Destroy(m_bannerObject.gameObject);
    }
}
