/*
 * Hot-updates asset bundles. AssetBundleUpdate reads the bundle names, hashes and sizes from the
 * server's version.json and compares them with the copy saved under CachePath. It then downloads
 * each bundle whose name and hash pair is missing from that copy. Init must finish before
 * LoadAssets is used, because it fills serverInfo, cacheInfo and sizes. In each round, Load builds
 * the download list, asks UpdateTestingUI whether to proceed, then runs Download, which saves each
 * bundle and rewrites the cached version.json. The UI and the updater share public fields: the UI
 * writes downloadNetworkYes and reads isInNetDoloading, netProgress and the byte counters to draw
 * progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Security.Cryptography;
using System.IO;
using System.Linq;

namespace AssetBundles
{
	/// <summary>
	/// One bundle entry of version.json; a bundle counts as up to date only when both name and
	/// hash128 match a cached entry.
	/// </summary>
	[Serializable]
	public class StreamingAssetBundle
	{
		/// <summary>
		/// AB包名字
		/// </summary>
		public string name;
		/// <summary>
		/// AB包的哈希值
		/// </summary>
		public string hash128;
	}

	/// <summary>
	/// Root of version.json; LitJson maps the cache file straight onto this, while Init reads the
	/// server file field by field because it also carries sizes.
	/// </summary>
	[Serializable]
	public class StreamingAssetBundleInfo
	{
		/// <summary>
		/// AB包集合
		/// </summary>
		public List<StreamingAssetBundle> bundles = new List<StreamingAssetBundle>();
	}

	/// <summary>
	/// 热更显示(测试)界面
	/// </summary>
	public class UpdateTestingUI : BaseISingleton<UpdateTestingUI>
	{
		/// <summary>
		/// 热更组件UpdateTestingUI的拥有者--->AssetBundleUpdate
		/// </summary>
		public AssetBundleUpdate owner;
		/// <summary> 玩家是否已经点击 </summary>
		private bool isClick = false;
		/// <summary> 下载提示2/3 </summary>
		public Text downloadTipInfo;
		/// <summary> 下载提示3/3 </summary>
		public Text downloadInfo;
		/// <summary> 下载进度条2/3 </summary>
		public Slider downloadProgress;
		/// <summary>
		/// 第一阶段提示
		/// </summary>
		public GameObject tip1;
		/// <summary>
		/// 第二阶段提示
		/// </summary>
		public GameObject tip2;
		/// <summary>
		/// 第二阶段提示.提示
		/// </summary>
		public GameObject tip2_info;
		#region MonoBehaviour
		/// <summary>
		/// Start
		/// </summary>
		void Start()
		{
			tip2_info.GetComponent<Text>().text = "A WiFi connection is recommended";
		}
        #endregion
        #region View
        /// <summary>
        /// 点击下载按钮（第二阶段提示 下载 提示）
        /// </summary>
        public void ClickYes()
		{
			// Load reads downloadNetworkYes once WaitClick ends; isClick releases the wait loop in
			// WaitClick.
			owner.downloadNetworkYes = true;
			isClick = true;
		}
        /// <summary>
        /// 取消下载（第二阶段提示 取消）
        /// </summary>
        public void ClickCancel()
		{
			owner.downloadNetworkYes = false;
			isClick = true;
		}
		#endregion
		#region 协程
		/// <summary>
		/// 检查AB包协程
		/// </summary>
		/// <param name="owner">热更组件AssetBundleUpdate</param>
		/// <returns></returns>
		public IEnumerator WaitClick(AssetBundleUpdate owner)
		{
			// Stored so ClickYes and ClickCancel write the answer into the same updater that is
			// waiting on it.
			this.owner = owner;
			if (!gameObject.activeInHierarchy)
			{
				gameObject.SetActive(true);
			}
			// 检查网络连接方式：如果是3G/4G网络且需要下载包体大于2MB，进行额外提示
			if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
			{
				// 计算需要下载的资源大小
				float size = owner.newDownloadFromNetworkSize / 1024f / 1024f;
				// Only mobile-data downloads over 2 MB wait for a click; e.g. 3,145,728 bytes
				// gives 3 so the prompt shows, while exactly 2 MB, smaller downloads or Wi-Fi are
				// accepted at once and the second tip is shown.
				if (size > 2)
				{
					downloadTipInfo.text = "Detected the current version of the game, whether to install the update package?Update download need to consume " + size + "M traffic, recommended in the WIFI environment to be updated.(select\"Cancel\"quit the game)";
					// Polled every frame until ClickYes or ClickCancel sets isClick.
					while (!isClick)
					{
						yield return null;
					}
				}
				else
				{
					owner.downloadNetworkYes = true;
					tip1.SetActive(false);
					tip2.SetActive(true);
				}
			}
			else
			{
				owner.downloadNetworkYes = true;
				tip1.SetActive(false);
				tip2.SetActive(true);
			}
			yield return null;
			Debug.Log("包大小：" + owner.newDownloadFromNetworkSize);
			// 玩家点击下载，则开始加载单个bundles
			if (owner.downloadNetworkYes)
			{
				downloadProgress.value = 0;
                // Started on this UI object rather than yielded, so WaitClick ends and Load can go
                // on to Download while the progress loop runs alongside it.
                StartCoroutine(WaitDownload(owner));
			}
			else
			{
				// 玩家点击取消，则直接把这个界面关掉，等玩家再次进入游戏在检测热更
				Destroy(gameObject);
                // Clearing both references lets the next CreateUI call instantiate a fresh panel.
                UpdateTestingUI.instance = null;
				owner.testingUI = null;
            }
		}
		/// <summary>
		/// 等待下载
		/// </summary>
		/// <param name="owner"></param>
		/// <returns></returns>
		public IEnumerator WaitDownload(AssetBundleUpdate owner)
		{
			// Without this first yield the loop could test isInNetDoloading before Download has
			// set it, and end at once.
			yield return null;
			while (owner.isInNetDoloading)
			{
				// 显示下载界面
				downloadInfo.text = string.Format("{0:f2}% ({1:f2}M/{2:f2}M)", (int)(owner.netProgress * 10000) / 100f, owner.currentNetDownloadSize / 1024f / 1024f, owner.totalNetDownloadSize / 1024f / 1024f);
				downloadProgress.value = owner.netProgress;
				yield return null;
			}
		}
        #endregion
        #region 其他方法
        public static UpdateTestingUI CreateUI()
		{
			// Loads the prefab from Resources and returns the new copy's component; once an
			// instance exists, that one is reused.
			if (instance == null)
			{
				GameObject testingUI = Resources.Load("Load/Prefabs/UpdateTestingUI") as GameObject;
				testingUI = GameObject.Instantiate(testingUI);
				return testingUI.GetComponent<UpdateTestingUI>();
			}
			return instance;
		}
        #endregion
    }
	/// <summary>
	/// 热更组件: compares the bundle server's version.json with the cache's and downloads the
	/// bundles whose hash changed into persistentDataPath/bundles.
	/// </summary>
	public class AssetBundleUpdate : MonoBehaviour
	{
		/// <summary>
		/// Static, so every updater shares it; false while Init runs or after it failed, true once
		/// both bundle lists are loaded.
		/// </summary>
		public static bool IsInitialize;
		public static bool IsLoadLoadManager;
		/// <summary>
		/// Folder for the downloaded bundle files and the cached version.json.
		/// </summary>
		public static string CachePath { get { return Path.Combine(Application.persistentDataPath, "bundles"); } }
		/// <summary> Where the bundle server is (the setting). </summary>
		public string downloadURL;
		/// <summary>
		/// Holds the WWW error text when the server version.json cannot be read; ResetInit clears
		/// it and retries.
		/// </summary>
		public string Error = string.Empty;
		public UpdateTestingUI testingUI;
		/// <summary>
		/// Written by UpdateTestingUI: true when the player accepts, or when the network check
		/// accepts without asking.
		/// </summary>
		public bool downloadNetworkYes;
		/// <summary>
		/// After reporting failed bundles, Download waits while this is false; something outside
		/// Download must set it true to continue.
		/// </summary>
		public bool downloadNetErrorWWWs;
		/// <summary>
		/// True while Download runs; WaitDownload keeps refreshing the progress UI until it goes
		/// false.
		/// </summary>
		public bool isInNetDoloading;
		/// <summary>
		/// Fraction from 0 to 1 of this round's bytes saved so far.
		/// </summary>
		public float netProgress;
		/// <summary>
		/// Bytes to fetch this round, summed from the server sizes; the UI converts it to MB for
		/// the mobile-data prompt.
		/// </summary>
		public long newDownloadFromNetworkSize;
		public long currentNetDownloadSize;
		public long totalNetDownloadSize;
		/// <summary>
		/// Receives the original names and key given to LoadAssets; a cancel ends Load without
		/// raising OnDownloadCompleted.
		/// </summary>
		public event Action<AssetBundleUpdate, string[], string> OnNetDownloadCancel;
		public event Action<AssetBundleUpdate, string[], string> OnDownloadCompleted;
		/// <summary>
		/// Raised once the queue is empty and some bundles failed.
		/// </summary>
		public event Action<AssetBundleUpdate> OnDownloadNetWWWsError;
		/// <summary> Per request key: gives more names to fetch after a download, or none. </summary>
		public Dictionary<string, Func<AssetBundleUpdate, string[], string[], string[]>> OnNetCompletedDownload = new Dictionary<string, Func<AssetBundleUpdate, string[], string[], string[]>>();
		private StreamingAssetBundleInfo serverInfo;
		private StreamingAssetBundleInfo cacheInfo;
		/// <summary>
		/// Server sizes by bundle name; a name listed twice keeps the last size.
		/// </summary>
		private Dictionary<string, long> sizes = new Dictionary<string, long>();
		/// <summary>
		/// Queue of bundles still to fetch; Load fills it and Download empties it from the front.
		/// </summary>
		private List<StreamingAssetBundle> downloads = new List<StreamingAssetBundle>();
		/// <summary>
		/// Bundles whose request failed in the current Download; DownloadErrorNetWWWs moves them
		/// back into downloads.
		/// </summary>
		private List<StreamingAssetBundle> errorDownloads = new List<StreamingAssetBundle>();

		void Start()
		{
			StartCoroutine(Init());
		}

		public void ResetInit()
		{
			Error = string.Empty;
			StartCoroutine(Init());
		}

		IEnumerator Init()
		{
			IsInitialize = false;
			WWW www = new WWW(downloadURL + "/version.json");
			yield return www;
			if (!string.IsNullOrEmpty(www.error))
			{
				Error = www.error;
				yield break;
			}
			serverInfo = new StreamingAssetBundleInfo();
			// Each server entry needs name, hash128 and size; size goes through ToString before
			// long.Parse, so it may be a number or a string.
			foreach (JsonData bundle in JsonMapper.ToObject(www.text)["bundles"])
			{
				serverInfo.bundles.Add(new StreamingAssetBundle { name = (string)bundle["name"], hash128 = (string)bundle["hash128"] });
				sizes[(string)bundle["name"]] = long.Parse(bundle["size"].ToString());
			}
			string cacheFile = Path.Combine(CachePath, "version.json");
			// Without a cached version.json every server bundle counts as missing, so the first
			// run downloads them all.
			cacheInfo = File.Exists(cacheFile) ? JsonMapper.ToObject<StreamingAssetBundleInfo>(File.ReadAllText(cacheFile)) : new StreamingAssetBundleInfo();
			IsInitialize = true;
		}

		public string GetNewRequestGuid()
		{
			return Guid.NewGuid().ToString();
		}

		/// <summary>
		/// The server's bundles that neither array holds (null holds none).
		/// </summary>
		public static string[] LoadFirstAssets(AssetBundleUpdate abu, string[] request, string[] netDownload)
		{
			// Example: server bundles a, b, c with request {a} and netDownload {b} gives {c}.
			return abu.serverInfo.bundles.Select(b => b.name).Where(n => (request == null || !request.Contains(n)) && (netDownload == null || !netDownload.Contains(n))).ToArray();
		}

		public void LoadAssets(string[] names, string key)
		{
			StartCoroutine(Load(names, key));
		}

		IEnumerator Load(string[] names, string key)
		{
			// request changes each round; names keeps the caller's list for the events.
			string[] request = names;
			while (request.Length > 0)
			{
				// A bundle is fetched when the cache lacks its hash; a name asked twice counts once.
				downloads = serverInfo.bundles.Where(b => request.Contains(b.name) && !cacheInfo.bundles.Any(c => c.name == b.name && c.hash128 == b.hash128)).ToList();
				// Example: request {a, b}, server a:h1 and b:h2, cache a:h1 gives downloads {b};
				// when everything matches, the loop ends and only the completed event fires.
				if (downloads.Count == 0)
					break;
				string[] downloaded = downloads.Select(b => b.name).ToArray();
				// Init recorded a size for every server bundle, so sizes has an entry for each
				// name here.
				newDownloadFromNetworkSize = downloads.Sum(b => sizes[b.name]);
				testingUI = UpdateTestingUI.CreateUI();
				// Runs WaitClick as a nested coroutine; Load resumes only after the choice is
				// stored in downloadNetworkYes.
				yield return testingUI.WaitClick(this);
				if (!downloadNetworkYes)
				{
					if (OnNetDownloadCancel != null)
						OnNetDownloadCancel(this, names, key);
					yield break;
				}
				yield return Download();
				Func<AssetBundleUpdate, string[], string[], string[]> next;
				// The key's callback gets this round's request and the names just downloaded, and
				// returns the next request; with no callback the next request is empty and the
				// loop ends.
				request = OnNetCompletedDownload.TryGetValue(key, out next) && next != null ? next(this, request, downloaded) : new string[0];
			}
			if (OnDownloadCompleted != null)
				OnDownloadCompleted(this, names, key);
		}

		IEnumerator Download()
		{
			isInNetDoloading = true;
			// Counters restart per round, so progress covers only this round's bytes.
			totalNetDownloadSize = newDownloadFromNetworkSize;
			currentNetDownloadSize = 0;
			netProgress = 0;
			while (downloads.Count > 0)
			{
				StreamingAssetBundle bundle = downloads[0];
				downloads.RemoveAt(0);
				WWW www = new WWW(downloadURL + "/" + bundle.name);
				yield return www;
				if (!string.IsNullOrEmpty(www.error))
				{
					errorDownloads.Add(bundle);
				}
				else
				{
					string file = Path.Combine(CachePath, bundle.name);
					// Creates any subfolders needed for bundle names that contain path separators.
					Directory.CreateDirectory(Path.GetDirectoryName(file));
					File.WriteAllBytes(file, www.bytes);
					cacheInfo.bundles.RemoveAll(b => b.name == bundle.name);
					cacheInfo.bundles.Add(bundle);
					// version.json is rewritten after every saved bundle, so an interrupted run
					// keeps the bundles already finished and fetches only the rest next time.
					File.WriteAllText(Path.Combine(CachePath, "version.json"), JsonMapper.ToJson(cacheInfo));
					currentNetDownloadSize += sizes[bundle.name];
					// Example: 2 MB saved of 5 MB gives 0.4; a zero total reports 1. Failed
					// bundles add nothing to the count.
					netProgress = totalNetDownloadSize > 0 ? (float)currentNetDownloadSize / totalNetDownloadSize : 1;
				}
				// Runs only when the queue empties. If DownloadErrorNetWWWs requeued bundles
				// before the flag was set, the outer loop fetches them; otherwise the run ends
				// with the failures still in errorDownloads.
				if (downloads.Count == 0 && errorDownloads.Count > 0)
				{
					// Waits for the owner's answer; DownloadErrorNetWWWs puts the failed ones back.
					downloadNetErrorWWWs = false;
					if (OnDownloadNetWWWsError != null)
						OnDownloadNetWWWsError(this);
					while (!downloadNetErrorWWWs)
						yield return null;
				}
			}
			isInNetDoloading = false;
		}

		public void DownloadErrorNetWWWs()
		{
			// Call this before setting downloadNetErrorWWWs true, since Download checks the queue
			// only after its wait ends.
			downloads.AddRange(errorDownloads);
			errorDownloads.Clear();
		}
	}
}
