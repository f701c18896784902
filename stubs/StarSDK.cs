// Stand-in for the platform SDK (sign-in and store). Each call answers on a later frame by
// SendMessage(callback, json) on its object, as the native SDK does. The store answers unpaid
// (the cancel callback) unless a test's own call sets nextPayAnswer.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace com.xinglong.starsdk
{
    public class StarPayInfo
    {
        public string fpid, cporderid, openid, price, productInfo, productName, paytype, userId, userName, userLv,
            userVipLv, userPartyName, userSpar, userServerId, userServerName, extra, sparName;
    }

    public class StarExtendDataInfo
    {
        public string userId, userLv, userName, userServerId, userServerName, userSpar, userVipLv, userPartyName;
    }

    public class StarSkuDetail
    {
        public string fpid, price;
    }

    public class SDKConnector : MonoBehaviour
    {
        public static string openid;
        // The store's product list: empty unless a test fills it.
        public List<StarSkuDetail> Details = new List<StarSkuDetail>();
        public StarPayInfo payInfo;
        public StarExtendDataInfo extendData;
        public bool floatViewShown;
        // Set only by a test: the next pay answers through the success callback with this reply.
        public string nextPayAnswer;

        void Answer(string callback, string json) { StartCoroutine(AnswerLater(callback, json)); }
        IEnumerator AnswerLater(string callback, string json)
        {
            yield return null;
            SendMessage(callback, json);
        }

        public void StarSDKInit(string initCallback, string logoutCallback, string exitCallback) { Answer(initCallback, "{\"code\":\"0\"}"); }
        public void StarSDKLogin(string callback)
        {
            openid = "player-" + GetInstanceID();
            Answer(callback, "{\"code\":\"0\",\"openid\":\"" + openid + "\"}");
        }
        public void StarSDKLogout(string callback) { Answer(callback, "{\"code\":\"0\"}"); }
        public void StarSDKGetSkuDetail(string callback) { Answer(callback, "{\"code\":\"0\"}"); }
        public void StarSDKPay(StarPayInfo info, string successCallback, string cancelCallback, bool showMutiPay)
        {
            payInfo = info;
            if (nextPayAnswer != null) Answer(successCallback, nextPayAnswer);
            else Answer(cancelCallback, "{\"code\":\"1\",\"msg\":\"not paid\"}");
            nextPayAnswer = null;
        }
        public void StarSDKShowFloatView() { floatViewShown = true; }
        public void StarSDKHideFloatView() { floatViewShown = false; }
        public void StarSDKSubmitExtendData(StarExtendDataInfo info) { extendData = info; }
    }
}
