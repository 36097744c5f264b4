// Stand-in for the Google Mobile Ads banner script (GoogleMobileAdsDemoScript): keeps a bannerShown flag and prints instead of showing ads.
using UnityEngine;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    static GoogleMobileAdsDemoScript mInstance;

    public bool bannerShown;

    // Made on first use on a GameObject that survives scene loads.
    public static GoogleMobileAdsDemoScript instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject go = new GameObject("GoogleMobileAds");
                mInstance = go.AddComponent<GoogleMobileAdsDemoScript>();
                DontDestroyOnLoad(go);
            }
            return mInstance;
        }
    }

    public void ShowBanner()
    {
        bannerShown = true;
        Debug.Print("ads: banner shown");
    }

    public void HideBanner()
    {
        bannerShown = false;
        Debug.Print("ads: banner hidden");
    }

    public override string Describe()
    {
        return "bannerShown=" + (bannerShown ? "true" : "false");
    }
}
