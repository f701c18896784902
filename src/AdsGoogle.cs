/*
 * Wraps two ad connectors made by the StarADS component on the same GameObject, one keyed by ADS2
 * and one by ADS1, and sends interstitial show and readiness calls to the one whose key is passed,
 * using ADS1 by default. Awake subscribes handlers to the static connector events, keeps the
 * object across scene loads and publishes itself as single. When an interstitial fails to load or
 * closes, the handlers hide the NoTouch overlay, clear the ready flag and raise OnEvent. Closing
 * also resumes background sound after a short delay.
 */
using com.xl.starads;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class AdsGoogle : MonoBehaviour
{
    public const string ADS1 = "UnityAds";
    public const string ADS2 = "GoogleMobile";

    bool isBannerLoaded;
    bool isIntersReady;

    public static AdsGoogle single;

    /// <summary>
    /// Listeners get TYPE_CLOSE_INTERS (1) after a close and TYPE_ERRO_INTERS (2) after a load
    /// failure; the handlers check for null first, so having no listeners is allowed.
    /// </summary>
    public static Action<int> OnEvent;
    public const int TYPE_CLOSE_INTERS = 1;
    public const int TYPE_ERRO_INTERS = 2;
    bool isLoadInters;
    [SerializeField]
    Text txt;

    StarADSConnector connector;
    StarADSConnector connector_unityads;
    void Awake()
    {
        // GetComponent returns null when no StarADS component is on this GameObject, so the Create
        // calls below would throw in that case.
        StarADS starAds = gameObject.GetComponent<StarADS>();
        this.connector = starAds.Create(ADS2);
        this.connector_unityads = starAds.Create(ADS1);

        // These are static connector events, so the handlers of the AdsGoogle awakened before
        // this one are taken off, and only the newest instance handles them.
        if (single != null)
        {
            StarADSConnector.didFailToLoadInPlay -= single.HandleInterstitialFailedToLoad;
            StarADSConnector.didDisplayInterstitial -= single.HandleInterstitialOpened;
            StarADSConnector.didClose -= single.HandleInterstitialClosed;
        }
        StarADSConnector.didFailToLoadInPlay += HandleInterstitialFailedToLoad;
        StarADSConnector.didDisplayInterstitial += HandleInterstitialOpened;
        StarADSConnector.didClose += HandleInterstitialClosed;

        DontDestroyOnLoad(gameObject);
        // This is set only after the previous instance's handlers are removed above, because that
        // removal reads the old value of single.
        single = this;
        UnityEngine.Debug.Log("AdsGoogle-Awake:" + single);
    }


    void Start()
    {
    }

    public void setTest(string str)
    {
        Debuger.Log(str);
    }

    public void HideInterstitial()
    {

    }

    /// <summary>
    /// The key is matched with case-sensitive Equals; a key that matches neither constant shows
    /// nothing.
    /// </summary>
    public void ShowInterstitial(string type = ADS1)
    {
        if (type.Equals(ADS2))
        {
            connector.showInterstitial();
        }
        else if (type.Equals(ADS1))
        {
            connector_unityads.showInterstitial();
        }
    }

    IEnumerator stopSound()
    {
        yield return new WaitForSeconds(0.2f);
        if (SoundManage.single)
        {
            SoundManage.single.StopSoundBG(false);
        }
    }

    IEnumerator playSound()
    {
        yield return new WaitForSeconds(0.2f);
        if (SoundManage.single)
        {
            SoundManage.single.PlaySoundGoOnBG();
        }
    }

    /// <summary>
    /// Any key other than the two constants gives false.
    /// </summary>
    public bool IsReadyInterstitial(string type = ADS1)
    {
        if (type.Equals(ADS2))
        {
            return connector.isReadyInterstitial();
        }
        else if (type.Equals(ADS1))
        {
            return connector_unityads.isReadyInterstitial();
        }
        return false;
        
    }

    void HandleInterstitialLoaded(string type)
    {
        NoTouch.Hide();
        isIntersReady = true;
        isLoadInters = false;
        setTest("插页广告加载完毕");
    }

    void HandleInterstitialFailedToLoad(string type, string error)
    {
        NoTouch.Hide();
        isIntersReady = false;
        isLoadInters = false;
        if (OnEvent != null)
        {
            OnEvent(TYPE_ERRO_INTERS);
        }
        setTest("插页广告加载失败: ");
    }

    void HandleInterstitialOpened(string type)
    {
        isIntersReady = false;
        setTest("插页广告被打开");
    }

    void HandleInterstitialClosing(string type)
    {
        StopCoroutine("stopSound");
        StartCoroutine("playSound");
        isIntersReady = false;
        setTest("插页广告被关闭");
    }

    void HandleInterstitialClosed(string type)
    {
        // StopCoroutine with a string only stops a coroutine started by that name. playSound then
        // waits 0.2 seconds before resuming background music, and only does so if
        // SoundManage.single exists.
        StopCoroutine("stopSound");
        StartCoroutine("playSound");
        NoTouch.Hide();
        isIntersReady = false;
        if (OnEvent != null)
        {
            OnEvent(TYPE_CLOSE_INTERS);
        }

        setTest("插页广告关闭");
    }
    void HandleInterstitialLeftApplication(string type)
    {
        isIntersReady = false;
        setTest("插页广告……");
    }
}
