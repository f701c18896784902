using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LitJson;
using System.Security.Cryptography;

namespace AssetBundles
{
	/// <summary>
	/// One bundle entry: its name and its hash string. Marked [Serializable] so Unity's serializer
	/// can read and write it inside StreamingAssetBundleInfo.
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
	/// bundles starts as an empty list, so a fresh instance never holds null.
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
			// Kept so ClickYes and ClickCancel write downloadNetworkYes on the same component this
			// coroutine reads below.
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
				// Bytes to MB. For example 3,145,728 bytes / 1024 / 1024 = 3.0, so the prompt
				// shows. The test is strictly greater than 2, so exactly 2 MB downloads with no
				// prompt.
				if (size > 2)
				{
					downloadTipInfo.text = "Detected the current version of the game, whether to install the update package?Update download need to consume " + size + "M traffic, recommended in the WIFI environment to be updated.(select\"Cancel\"quit the game)";
					// Waits one frame at a time until ClickYes or ClickCancel sets isClick.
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
                StartCoroutine(WaitDownload(owner));
			}
			else
			{
				// 玩家点击取消，则直接把这个界面关掉，等玩家再次进入游戏在检测热更
				Destroy(gameObject);
                // Clearing both the singleton and the owner's reference makes the next CreateUI
                // clone a new panel, not reuse the destroyed one.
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
			yield return null;
			// Refreshes every frame while the owner reports downloading. The percentage is cut to
			// two decimals: 0.12345 * 10000 = 1234, then / 100 = 12.34%.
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
        /// <summary>
        /// Returns the existing instance when one is set. Otherwise it clones the prefab from
        /// Resources and returns the clone's component.
        /// </summary>
        public static UpdateTestingUI CreateUI()
		{
			if (instance == null)
			{
				GameObject testINGUIRES = (GameObject)Resources.Load("Load/Prefabs/UpdateTestingUI") as GameObject;
				testINGUIRES = (GameObject)GameObject.Instantiate(testINGUIRES);
				return testINGUIRES.GetComponent<UpdateTestingUI>();
			}
			return instance;
		}
        #endregion
    }
}
