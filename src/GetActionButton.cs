/*
 * Drives a button that rewards a view of an interstitial ad with action points, on a
 * once-per-second timer. StartInit binds the cell and subscribes to the global timer. Each tick
 * recomputes isOK from the first ads queue entry against server time and writes the countdown
 * text, and Update copies isOK into the button. A click sends ADS.clickAds; the reply shows the
 * ad, or starts a wait of up to toWatchTimeTotal ticks for it to load. The close or error event
 * then sends ADS.subNum, whose reply shows the prize panel.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

[RequireComponent(typeof(Button))]
public class GetActionButton : MonoBehaviour {

	/// <summary>
	/// Set only by StartInit, so Update leaves _button alone until it has been fetched.
	/// </summary>
	private bool interactable;
	private Button _button;
	private ActionCell cell;

	private bool isOK;
	/// <summary>
	/// True while ADS.subNum is pending; setTimerIsOK returns false then, keeping the button off.
	/// </summary>
	private bool isCallBackIng;
	/// <summary>
	/// AdsGoogle.OnEvent is static and GetCoinsButton subscribes to it too, so this flag makes only
	/// the button that asked for the ad react.
	/// </summary>
	private bool isWatching;
	public string zoneID = "actionVideo";
	private int toWatchTimeTotal = 15;
	/// <summary>
	/// Ticks left while waiting for an ad to load; zero means not waiting.
	/// </summary>
	private int toWatchTime;

	void Awake () {
	}

	void Start(){
		AdsGoogle.OnEvent += googleAdsCB;
	}

	public void StartInit(ActionCell _cell){
		cell = _cell;
		_button = GetComponent<Button>();
		_button.interactable = false;
		interactable = true;
		TimerGlobal.single.onTimerSecond += onTimerAction;
		// Runs one tick at once so the text is filled without waiting a second.
		onTimerAction ();
	}

	void Refresh(bool isComplete){
		NoTouch.Hide ();
		toWatchTime = 0;
		JsonData req = new JsonData();
		req["id"] = cell.baseCostGet.id;
		req["type"] = 1;
		req ["isComplete"] = isComplete ?1:0;
		isCallBackIng = true;
		SocketController.api("ADS.subNum",req,onItemBuy);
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
			PanelGetPrize.ShowGetPrize (Language.Get ("GetActionButton.1"), "icon/cost/action1", (int)obj ["num"], strFinish);
		}
	}

	/// <summary>
	/// After clickAds sets toWatchTime to 15, each tick counts down and, while IsReady holds, shows
	/// the ad once it loads or reports an error on the tick that reaches zero.
	/// </summary>
	void onTimerAction(Object obj = null){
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

	/// <summary>
	/// Has three cases: a cooldown with views left shows mm:ss and returns false; views left with
	/// no cooldown shows the ready text and returns true; no views left shows the wait until
	/// actionTimer (hh:mm:ss from 3600 s on, so 4000 s uses hh:mm:ss), then asks the server to
	/// reset and returns true.
	/// </summary>
	bool setTimerIsOK(){
		if (isCallBackIng)
			return false;
		long time = DataPort.ads.queueNotSort [0].actionCurrTime - TimerGlobal.SEVER_TIME;
		if (time > 0 && DataPort.ads.queueNotSort [0].actionNum > 0) {
			cell.timeCD.text = Func.dateFormat ("xx:xx", (int)time);
			return false;
		}else if(DataPort.ads.queueNotSort [0].actionNum > 0){
			cell.timeCD.text = Language.Get ("GetActionButton.2");
			return true;
		}
		time = DataPort.ads.queueNotSort [0].actionTimer - TimerGlobal.SEVER_TIME;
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
			// Type 1 selects the action counters; GetCoinsButton sends 0 for gold.
			req["type"] = 1;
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
			return true;
		}
		return false;
	}

	public void ShowAd(){
		SoundManage.single.PlaySoundEF (SoundManage.NAME_EF_CLICK);
		// Update overwrites this on the next frame from isOK.
		_button.interactable = false;
		JsonData req = new JsonData();
		SocketController.api("ADS.clickAds",req,clickAds);
	}

	/// <summary>
	/// The reply is not read; the request only has to finish before the ad is shown.
	/// </summary>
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

	/// <summary>
	/// A closed ad is recorded as completed and a failed one as not completed. Any other type only
	/// hides the overlay. An ad that this button did not ask for is left to the button that did.
	/// </summary>
	void googleAdsCB(int type){
		if (!isWatching)
			return;
		isWatching = false;
		if(type == AdsGoogle.TYPE_CLOSE_INTERS){
			Refresh(true);
		} else if (type == AdsGoogle.TYPE_ERRO_INTERS){
			Refresh (false);
		}
		NoTouch.Hide ();
	}

	private void UpdataADCallBack(JsonData obj){
		isCallBackIng = false;
	}

	/// <summary>
	/// Without removing these, the static event and the timer would keep calling into a destroyed
	/// component.
	/// </summary>
	void OnDestroy(){
		AdsGoogle.OnEvent -= googleAdsCB;
		TimerGlobal.single.onTimerSecond -= onTimerAction;
	}
}
