/*
 * Drives the start-up resource check. Start registers handlers on updateTesting tied to one
 * request key. Update waits for EndLogo and for AssetBundleUpdate to report itself initialised,
 * then requests the fixed bundle list plus the names from LoadFirstAssets. When that download
 * finishes, the handler initialises LoadManager and the database, loads the bundles through
 * LoadManager and then sets isOk. Initialisation errors are retried silently four times before the
 * player is asked to reconnect.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using AssetBundles;

public class LogoScript : MonoBehaviour {
    /// <summary>
    /// Static so other code can poll it; it turns true only when the bundle load started in the
    /// download-completed handler finishes.
    /// </summary>
    public static bool isOk = false;

    public AssetBundleUpdate updateTesting;
    public bool checkUpdate;
    public string updateTestingKey = string.Empty;

    public string Error = string.Empty;

    /// <summary>
    /// Set by EndLogo, and Update does nothing until it is true.
    /// </summary>
    public static bool isInit;

	void Awake ()
    {
	
	}
	
    void Start()
    {
        // The handlers compare against this key or are stored under it, so events for other
        // requests on the same updateTesting are ignored.
        updateTestingKey = updateTesting.GetNewRequestGuid();

        updateTesting.OnNetDownloadCancel += (arg1, arg2, argKey) =>
        {
            if (updateTestingKey == argKey)
            {
                // Cancelling this request's download quits the application.
                Application.Quit();
            }
        };

        updateTesting.OnNetCompletedDownload[updateTestingKey] = (abu, request, netDownload) =>
        {
            return AssetBundleUpdate.LoadFirstAssets(abu, request, netDownload);
        };


        updateTesting.OnDownloadCompleted += (arg1, arg2, argKey) =>
        {
            if (updateTestingKey == argKey)
            {
                AssetBundleUpdate.IsLoadLoadManager = true;
                LoadManager.Instance.Init();
                Singleton.Instance.InitDB();
                string[] bundleNames = { "player_part/p_bai", "player_part/p_bing", "player_part/p_hd", "player_part/p_hd2", "player_part/p_hong", "player_part/p_jj", "player_part/p_jl", "player_part/p_mj", "player_part/p_mogui", "player_part/p_ws", "player_part/p_zi", "icon/achieve", "icon/copy", "icon/cost", "icon/equip", "icon/equipsuit", "icon/load", "icon/pet", "icon/relics", "icon/screenshot", "icon/skillicon", "icon/sparbuy", "bgp", "enemys", "enemys1", "language" };
                LoadManager.LoadAssetBundle(bundleNames, "unloadBunlde", null, null, ((arg3, arg4) =>
                {
                    isOk = true;
                }));
            }
        };

        updateTesting.OnDownloadNetWWWsError += TryDownloadError;
    }

    void TryDownloadError(AssetBundleUpdate abu)
    {
        // Confirming retries the failed downloads and sets downloadNetErrorWWWs on the updater.
        TipPanel.showTip("Failed to download part of the resources. Confirm to re-download or restart the game", () =>
        {
            abu.DownloadErrorNetWWWs();
            abu.downloadNetErrorWWWs = true;
        }, true);
    }

    public void EndLogo()
    {
        isInit = true;
    }

    int connect = 0;
    void Update()
    {
        if (!checkUpdate && LogoScript.isInit)
        {
            if (AssetBundleUpdate.IsInitialize)
            {
                // Set first so the request below is made only once, even though Update runs every
                // frame.
                checkUpdate = true;
                string[] bundleNames = {
                                   "player_part/p_bai",
                                   "player_part/p_bing",
                                   "player_part/p_hd",
                                   "player_part/p_hd2",
                                   "player_part/p_hong",
                                   "player_part/p_jj",
                                   "player_part/p_jl",
                                   "player_part/p_mj",
                                   "player_part/p_mogui",
                                   "player_part/p_ws",
                                   "player_part/p_zi",

                                   "icon/achieve",
                                   "icon/copy",
                                   "icon/cost",
                                   "icon/equip",
                                   "icon/equipsuit",
                                   "icon/load",
                                   "icon/pet",
                                   "icon/relics",
                                   "icon/screenshot",
                                   "icon/skillicon",
                                   "icon/sparbuy",


                                   "bgp",
                                   "enemys",
                                   "enemys1",
                                   "language"
                                   
                               };
                System.Collections.Generic.List<string> bundleNameList = new System.Collections.Generic.List<string>(bundleNames);
                // LoadFirstAssets is called here with a null request and download, and its names
                // are appended to the fixed list.
                bundleNameList.AddRange(AssetBundleUpdate.LoadFirstAssets(updateTesting, null, null));

                updateTesting.LoadAssets(bundleNameList.ToArray(), updateTestingKey);

                SocketController.hideLoading();
            }
            else if (!string.IsNullOrEmpty(updateTesting.Error))
            {
                // Error holds the message last shown, so the same failure does not raise a new
                // prompt every frame.
                if (!string.Equals(updateTesting.Error, Error))
                {
                    connect++;
                    // When connect is 1 to 4, the updater is reset and tries again. On the fifth
                    // count the loading indicator is hidden, the error is remembered and the
                    // player is prompted. Confirming clears Error and connect and starts over.
                    if (connect < 5)
                    {
                        updateTesting.ResetInit();
                    }
                    else
                    {
                        SocketController.hideLoading();
                        Error = updateTesting.Error;
                        Debuger.Log(Error);
                        TipPanel.showTip("Failed to connect to the server. Click to reconnect", () =>
                        {
                            SocketController.showLoading();
                            Error = string.Empty;
                            updateTesting.ResetInit();
                            connect = 0;
                        }, true);
                    }
                }
            }
        }
    }
  
}
