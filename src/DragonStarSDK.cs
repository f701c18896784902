/*
 * Bridges the game to the StarSDK connector for init, login, payment, float view, level reports
 * and exit. One instance persists across scenes, and later copies destroy themselves in Awake.
 * Calls into SDKConnector pass callback names as strings, and each name matches a method below
 * that parses a JSON reply and checks for code "0". Payment goes from Purchase either through
 * GenOrder and GenOrderBack or straight to StarSDKPay. It ends in PurchaseSucceed or
 * PurchaseCanceled, which hide NoTouch and hand the raw reply to actionStr.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using com.xinglong.starsdk;
using LitJson;

public class DragonStarSDK : MonoBehaviour
{
    /// <summary>
    /// Set by InitSucceed; login does nothing until it is true.
    /// </summary>
    public static bool inited=false;
    public static SDKConnector SDKConnect;
    private static string cporderid;
    public System.Action<JsonData> callBack { get; private set; }
    public System.Action<string> actionStr { get; private set; }
    private static DragonStarSDK _instance;
    public static DragonStarSDK Instance
    {
        get
        {
            return _instance;
        }
    }
    void Awake()
    {
        name = "DragonStarSDK";
        // Any later copy destroys itself, so _instance keeps the first one.
        if(_instance != null && _instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Debug.Log("DragonStarSDK:Awake");
        _instance = this;
        DontDestroyOnLoad(gameObject);
        // SDKConnector must sit on the same GameObject; initSDK runs straight after.
        SDKConnect = gameObject.GetComponent<SDKConnector>();
        initSDK();
    }
    private string productIdentifier;
    private string extraData;
    private string paytype;
    public void initSDK() {
        SDKConnect.StarSDKInit("InitSucceed", "LogoutSucceed", "doExit");
    }
    public void login(Action<JsonData> _callBack =null)
    {
        if (!inited)
            return;
        // Stored for LoginSucceed, which invokes it only on code "0".
        callBack = _callBack;
        SDKConnect.StarSDKLogin("LoginSucceed");
    }

    public void logout()
    {
        SDKConnect.StarSDKLogout("LogoutSucceed");
    }

    private JsonData details;

    /// <summary>
    /// Doubles each single quote so the value fits inside the quoted fpid literal; null becomes an
    /// empty string.
    /// </summary>
    static string EscapeSql(string value)
    {
        return value == null ? string.Empty : value.Replace("'", "''");
    }

    void GenOrderBack(JsonData jd)
    {
        Debug.Log("=========GenOrderBack============"+jd.ToJson());
        if(!jd.Contains("err_code"))
        {
            cporderid = jd["id"].ToString();
            // Only a showMutiPay value of integer 1 turns it on; a missing key gives false.
            bool showMutiPay = jd.Contains("showMutiPay") && (int)jd["showMutiPay"] == 1 ? true : false;
            Debug.Log("=========GenOdrderBack==2222222=========="+cporderid);
            Debug.Log("=========GenOdrderBack==2222222=========="+showMutiPay);
            // Price, name and description come from the base_charge row whose fpid is the product
            // being bought.
            Base_charge baseCharge = Singleton.Instance.DBH.SelectFirstDB<Base_charge>("base_charge", "fpid='"+EscapeSql(productIdentifier)+"'", string.Empty);
            StarPayInfo info = getPurchaseInfo(baseCharge.price.ToString(),baseCharge.name,baseCharge.info);
            SDKConnect.StarSDKPay(info, "PurchaseSucceed", "PurchaseCanceled", showMutiPay);
        }
    }
    /// <summary>
    /// Fills the pay request from the stored product, order id and pay type, plus the current
    /// user's id, name, level and zone; VIP level, guild, spar count and spar name are fixed
    /// values.
    /// </summary>
    StarPayInfo getPurchaseInfo(string price,string name,string info)
    {
        StarPayInfo purInfo = new StarPayInfo();
        Debug.Log("cporderid:"+cporderid);
        purInfo.fpid = productIdentifier;
        purInfo.cporderid = cporderid;
        purInfo.openid = SDKConnector.openid;
        purInfo.price = price;
        purInfo.productInfo = info; //产品描述
        purInfo.productName = name;
        purInfo.paytype = paytype;
        purInfo.userId = UserVO.uid.ToString();    //用户ID
        purInfo.userName = UserVO.name.ToString(); //用户名称
        purInfo.userLv = DataPort.pet.GetRoleLv().ToString();  //用户等级
        purInfo.userVipLv = "0"; //vip等级
        purInfo.userPartyName = "none";//工会名称
        purInfo.userSpar = "1";    //用户剩余钻石数量
        purInfo.userServerId = UserVO.zoneid;  //区区ID
        purInfo.userServerName = UserVO.zoneid;//区区名称
        purInfo.extra = extraData; //额外参数
        purInfo.sparName = "spar"; //钻石名称
        return purInfo;
    }


    public void Purchase(string productIdentifier, string extraData, Action<string> _acitonStr, string _paytype = "0")
    {
        NoTouch.Show();
        this.productIdentifier = productIdentifier;
        this.extraData = extraData;
        actionStr = _acitonStr;
        paytype = _paytype;
        if (_paytype == "0") //使用聚合支付时，需要从服务器请求接口获取订单号
        {
            // The order id arrives in GenOrderBack, which then starts the payment.
            GameVO.isdk.GenOrder(productIdentifier, GenOrderBack);
        }
        else
        {
            // Other pay types skip the order request and pay at once with price "0" and an empty
            // name and description.
            StarPayInfo info = getPurchaseInfo("0",string.Empty,string.Empty);
            SDKConnect.StarSDKPay(info, "PurchaseSucceed", "PurchaseCanceled", false);
        }
    }
    public void showFloatView()
    {
        SDKConnect.StarSDKShowFloatView();
    }

    public void hideFloatView()
    {
        SDKConnect.StarSDKHideFloatView();
    }
    /// <summary>
    /// 玩家升级时需要将升级信息上报至SDK后台
    /// </summary>
    public void submit()
    {
        // Sends the user's id, level, name and zone, with fixed spar, VIP and guild values.
        StarExtendDataInfo extendData = new StarExtendDataInfo();
        extendData.userId = UserVO.uid.ToString();    //用户ID
        extendData.userLv = DataPort.pet.GetRoleLv().ToString();  //用户等级
        extendData.userName = UserVO.name.ToString(); //用户名称
        extendData.userServerId = UserVO.zoneid;  //区区ID
        extendData.userServerName = UserVO.zoneid;//区区名称
        extendData.userSpar = "0";    //用户剩余钻石数量
        extendData.userVipLv = "1"; //vip等级
        extendData.userPartyName = "none";//工会名称
        SDKConnect.StarSDKSubmitExtendData(extendData);
    }

    #region 回调
    private void InitSucceed(string msg)
    {
        Debug.Log("InitSucceed:"+msg);
        JsonData data = JsonMapper.ToObject(msg);
        if ((string)data["code"] == "0")
        {
            inited = true;
        }
    }

    private void SkuCallBack(string msg)
    {
        if (SDKConnect.Details != null)
        {
            Base_charge charge=null;
            // Every row is hidden first; then only rows whose fpid the SDK reported are shown
            // again with the SDK price, so products the store lacks stay hidden.
            List<Base_charge> allcharge = Singleton.Instance.DBH.SelectDB<Base_charge>("base_charge", " 1 ", string.Empty);
            for (int i = 0; i < allcharge.Count; i++)
            {
                Hashtable tb = new Hashtable();
                tb.Add("isShow", 0);
                Singleton.Instance.DBH.UpdateDB("base_charge", tb, "id=" + allcharge[i].id);
            }
            for (int i = 0; i < SDKConnect.Details.Count; i++)
            {
                StarSkuDetail sku = SDKConnect.Details[i];
                charge = Singleton.Instance.DBH.SelectFirstDB<Base_charge>("base_charge", "fpid='"+EscapeSql(sku.fpid)+"'", string.Empty);
                Hashtable tb = new Hashtable();
                tb.Add("isShow", 1);
                tb.Add("price", (float.Parse(sku.price)));
                Singleton.Instance.DBH.UpdateDB("base_charge", tb, "id="+charge.id);
            }
        }
    }

    private void LoginSucceed(string msg)
    {
        Debug.Log("===============LoginSucceed==============="+msg);
        JsonData data = JsonMapper.ToObject(msg);
        if (data == null)
            return;
        if ((string)data["code"] == "0")
        {
            if (callBack != null)
                callBack(data);
            // SKU details are requested only after a successful login; SkuCallBack then updates
            // base_charge.
            SDKConnect.StarSDKGetSkuDetail("SkuCallBack");
        }
    }
    
    private void PurchaseSucceed(string msg)
    {
        Debug.Log("PurchaseSucceed:"+msg);
        NoTouch.Hide();
        JsonData data = JsonMapper.ToObject(msg);
        Debug.Log(msg);
        if (data == null)
        {
            return;
        }
        // Code "0" passes the raw reply to actionStr; other codes show the reply's msg text if it
        // has one.
        if ((string)data["code"] == "0")
        {
            if (actionStr != null)
                actionStr(msg);
        }
        else
        {
            if(data.Contains("msg"))
            {
                TipPanel.showTip(data["msg"].ToString());    
            }
        }
    }

    private void PurchaseCanceled(string msg)
    {
        Debug.Log("PurchaseCanceled:"+msg);
        NoTouch.Hide();
        JsonData data = JsonMapper.ToObject(msg);
        if (data == null)
        {
            return;
        }
        // A cancel reply with code "0" also reaches actionStr, with the same raw message.
        if ((string)data["code"] == "0")
        {
            if (actionStr != null)
                actionStr(msg);
        }
    }
    public void LogoutSucceed(string msg)
    {
        Debug.Log("LogoutSucceed:"+msg);
        JsonData data = JsonMapper.ToObject(msg);
        if (data == null)
            return;
        if ((string)data["code"] == "0")
        {
        }
    }
    public void doExit(string msg)
    {
        Debug.Log("doExit:"+msg);
        // Unlike Global.ShowExit, this neither checks nor sets ShowExitFlag before opening the
        // quit panel.
        GameObject go = Resources.Load<GameObject>("FuncModule/quitPanel");
        Instantiate(go);
        Global.status = 0;
    }

    #endregion
}
