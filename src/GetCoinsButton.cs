/*
 * Drives a button that rewards a view of an interstitial ad with gold, with the same timer, click
 * and callback flow as GetActionButton but on the gold counters and with tutorial hooks. StartInit
 * binds the cell, subscribes to the per-second timer and, after a short delay, lets TeachManager
 * take the button when its watch-ads step is next. Each tick sets isOK and the text from the first
 * ads queue entry, and when views are left the text shows the gold the next view grants. While the
 * tutorial's close-gold step is next, a click grants the reward at once without an ad.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LitJson;

[RequireComponent(typeof(Button))]
public class GetCoinsButton : MonoBehaviour {

	private bool interactable;
	private Button _button;
	private GoldCell cell;

	private bool isOK;
	private bool isCallBackIng;
	private bool isWatching;
	/// <summary>
	/// Static, so it is shared by every instance.
	/// </summary>
	public static string zoneID = "rewardedVideo";
	private int toWatchTimeTotal = 15;
	private int toWatchTime;
	private int whatchTotalNum = 8;
	/// <summary>
	/// Together with whatchTotalNum this sets the halving threshold at 8 - 5 = 3 views left.
	/// </summary>
	private int unityWatchNum = 5;

	void Awake () {
	}

	void Start(){
		AdsGoogle.OnEvent += googleAdsCB;
	}

	public void StartInit(GoldCell _cell){
		cell = _cell;
		_button = GetComponent<Button>();
		_button.interactable = false;
		interactable = true;
		TimerGlobal.single.onTimerSecond += onTimer;
		onTimer ();
		StartCoroutine (domission ());
	}

	IEnumerator domission(){
		// Waits 0.4 s before the tutorial check.
		yield return new WaitForSeconds (0.4f);
		if (TeachManager.isNextMy (TeachManager.BtnWatchADS)) {
			TeachManager.doMission (TeachManager.BtnWatchADS, _button.gameObject);
		}
	}

	void Refresh(bool isComplete){
		NoTouch.Hide ();
		toWatchTime = 0;
		JsonData req = new JsonData();
		req["id"] = cell.baseCostGet.id;
		req["type"] = 0;
		req ["isComplete"] = isComplete ?1:0;
		SocketController.api("ADS.subNum",req,onItemBuy);
		// Set after the request is sent, so onTimer reports not ready until onItemBuy clears it.
		isCallBackIng = true;
	}

	private void onItemBuy(JsonData obj){
		isCallBackIng = false;
		if (obj != null && (int)obj ["ok"] == 1) {
			int isComplete = (int)obj ["isComplete"];
			string strFinish = string.Empty;
			if (isComplete == 0){
				strFinish = Language.Get ("GetCoinsButton.1");
			}
			SoundManage.single.PlaySoundEF (SoundManage.NAME_EF_GETITEM);
			// Marks the watch-ads tutorial step done before the panel opens.
			TeachManager.finshMission (TeachManager.BtnWatchADS);
			if (TeachManager.isNextMy (TeachManager.BtnCloseGold)) {
				// When the close-gold step is next, the prize panel is parented under the tutorial
				// canvas container.
				PanelGetPrize.ShowGetPrize (Language.Get ("GoldCell.1"), "icon/cost/gold1", (int)obj ["num"], strFinish, TeachManager.TeachLayer.transform.Find ("Canvas_Teach/container").gameObject);
			} else {
				PanelGetPrize.ShowGetPrize (Language.Get ("GoldCell.1"), "icon/cost/gold1", (int)obj ["num"], strFinish);
			}
		}
	}

	/// <summary>
	/// Counts down a pending ad wait the same way as the action button: show the ad once loaded, or
	/// report an error on the last tick.
	/// </summary>
	void onTimer(Object obj = null){
		if (cell && cell.timeCD) {
			isOK = setTimerIsOK ();
			if (toWatchTime > 0) {
				toWatchTime--;
				if(IsReady()){
					if (AdsGoogle.single.IsReadyInterstitial (AdsGoogle.ADS1)) {
						NoTouch.Show (true);
						toWatchTime = 0;
						AdsGoogle.single.ShowInterstitial (AdsGoogle.ADS1);
					} else if(toWatchTime == 0){
						AdsGoogle.single.HideInterstitial ();
						googleAdsCB (AdsGoogle.TYPE_ERRO_INTERS);
					}
				}
			}
		}
	}

	bool setTimerIsOK(){
		if (isCallBackIng)
			return false;
		long time = DataPort.ads.queueNotSort [0].goldCurrTime - TimerGlobal.SEVER_TIME;
		if (time > 0 && DataPort.ads.queueNotSort [0].goldNum > 0) {
			cell.timeCD.text = Func.dateFormat ("xx:xx", (int)time);
			return false;
		}else if(DataPort.ads.queueNotSort [0].goldNum > 0){
			// The reward list is comma separated, one entry per copy count: with "100,200,400" and
			// two copies the index is 1, giving 200.
			string[] gets = cell.baseCostGet.get.Split (new char[]{ ',' });
			int index = DataPort.copy.GetCopyAll ().Count - 1;
			int g = int.Parse(gets [index]);
			if (DataPort.ads.queueNotSort [0].goldNum <= (whatchTotalNum - unityWatchNum)) {
				// With 3 or fewer views left the shown amount is halved, so 200 shows as 100.
				g = g / 2;
			} 
			cell.timeCD.text = Language.Get ("GetCoinsButton.2")+"\n"+ Func.NumAddUint(g) + Language.Get ("gold");
			return true;
		}
		// No views left: count down to goldTimer, then ask the server to reset the gold counters.
		time = DataPort.ads.queueNotSort [0].goldTimer - TimerGlobal.SEVER_TIME;
		if (time > 0) {
			if (time >= 3600) {
				cell.timeCD.text = Func.dateFormat ("xx:xx:xx", (int)time);
			} else {
				cell.timeCD.text = Func.dateFormat ("xx:xx", (int)time);
			}
			return false;
		}else{
			isCallBackIng = false;
			JsonData req = new JsonData();
			req["type"] = 0;
			SocketController.api("ADS.updata",req,UpdataADCallBack);
			return true;
		}
	}

	void Update () {
		if(interactable){
			_button.interactable = IsReady();
		}
	}

	bool IsReady(){
		if(isOK){
			// Both branches return true, so the tutorial step does not change readiness.
			if (TeachManager.isNextMy (TeachManager.BtnCloseGold)) {
				return true;
			}
			return true;
		}
		return false;
	}

	public void ShowAd(){
		SoundManage.single.PlaySoundEF (SoundManage.NAME_EF_CLICK);
		_button.interactable = false;
		if (TeachManager.isNextMy (TeachManager.BtnCloseGold)) {
			// Grants the reward as completed without sending ADS.clickAds or showing an ad.
			Refresh (true);
		} else {
			JsonData req = new JsonData();
			SocketController.api("ADS.clickAds",req,clickAds);
		}
	}

	private void clickAds(JsonData obj){
		isWatching = true;
		if(AdsGoogle.single.IsReadyInterstitial (AdsGoogle.ADS1)){
			NoTouch.Show (true);
			AdsGoogle.single.ShowInterstitial (AdsGoogle.ADS1);
		} else {
			NoTouch.Show (true);
			toWatchTime = toWatchTimeTotal;
		}
	}

	void googleAdsCB(int type){
		if (!isWatching)
			return;
		isWatching = false;
		if(type == AdsGoogle.TYPE_CLOSE_INTERS){
			Refresh(true);
		}else if (type == AdsGoogle.TYPE_ERRO_INTERS){
			Refresh (false);
		}
		NoTouch.Hide ();
	}

	private void UpdataADCallBack(JsonData obj){
		isCallBackIng = false;
	}

	void OnDestroy(){
		AdsGoogle.OnEvent -= googleAdsCB;
		TimerGlobal.single.onTimerSecond -= onTimer;
	}
}
