/*
 * Persists across scenes and handles the Facebook share result. A success reply requests the share
 * prize from the server and shows it; a failure shows a tip.
 */
using UnityEngine;
using LitJson;

public class ShareSDK : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    private void FacebookCallback(string msg)
    {
        JsonData data = JsonMapper.ToObject(msg);
        Debug.Log("FacebookCallback:" + msg);

        // When the user's first shareNum is "1", only the ShareSDK.3 tip shows and no prize is
        // requested.
        if(DataPort.user.data.shareNum[0].Equals("1"))
        {
            TipPanel.showTip(Language.Get("ShareSDK.3"));
            return;
        }

        if ((string)data["code"] == "1")
        {
            TipPanel.showTip(Language.Get("ShareSDK.1")); 
            JsonData sdata = new JsonData();
            sdata["index"] = 0;
            sdata["copyID"] = -1;
            // Requests the share prize for index 0 with copyID -1; shareCallBack shows the amount
            // from num.
            SocketController.api("Share.shareCompletePrize", sdata, shareCallBack, true);
        }
        else if ((string)data["code"] == "-1")
        {
            TipPanel.showTip(Language.Get("ShareSDK.2"));  
        }
    }

    private void shareCallBack(JsonData obj)
	{
        Debug.Log(" =============== shareCallBack恭喜获得钻石");
        int reward = int.Parse(obj["num"].ToString());
        PanelGetPrize.ShowGetPrize(Language.Get("SharePanel.26"), "icon/cost/spar6", reward, GameObject.Find("ShareCompCanvas"));
		
	}
}
