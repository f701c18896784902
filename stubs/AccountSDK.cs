// Stand-in for the platform account channel (a sign-in service): accounts are kept in
// PlayerPrefs on this device. The methods that return JsonData also pass it to the callback.
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace sdk
{
    public class AccountSDK : ISDK
    {
        readonly List<Action<JsonData>> loginCallbacks = new List<Action<JsonData>>();

        static JsonData Reply(string key, object value, Action<JsonData> callBack)
        {
            JsonData data = new JsonData();
            data[key] = value is int ? new JsonData((int)value) : new JsonData(value.ToString());
            if (callBack != null) callBack(data);
            return data;
        }

        static JsonData Create(string userName, string pass)
        {
            int uid = PlayerPrefs.GetInt("account.lastUid") + 1;
            PlayerPrefs.SetInt("account.lastUid", uid);
            PlayerPrefs.SetInt("account.uid." + userName, uid);
            PlayerPrefs.SetString("account.pass." + userName, pass);
            JsonData data = new JsonData();
            data["name"] = userName;
            return data;
        }

        public void Init() { }
        public string getChannelID() { return "account"; }
        public void Verify(Action<JsonData> _callBack) { }
        public void ResetPass() { }
        public void setShow(bool bl) { }
        public void cleanObj() { }
        public string getChargeChannel() { return "account"; }
        public JsonData AddEmail(string userName, string pass, string email, Action<JsonData> _callBack) { return Reply("err", "not supported", _callBack); }
        public JsonData editProfile(string newPass, string email) { return Reply("err", "not supported", null); }

        public void GenOrder(string fpid, Action<JsonData> _callBack)
        {
            Reply("id", fpid + "-" + DateTime.UtcNow.Ticks, _callBack);
        }

        public JsonData Register(string userName, string pass, string email, Action<JsonData> _callBack)
        {
            if (string.IsNullOrEmpty(userName)) return Reply("err", "Enter an account name", _callBack);
            if (PlayerPrefs.GetInt("account.uid." + userName) != 0) return Reply("err", "That account name is taken", _callBack);
            JsonData data = Create(userName, pass);
            if (_callBack != null) _callBack(data);
            return data;
        }

        public JsonData Register1()
        {
            string userName = "guest" + (PlayerPrefs.GetInt("account.lastUid") + 1);
            string pass = new System.Random().Next(100000, 1000000).ToString();
            JsonData data = Create(userName, pass);
            data["initPass"] = pass;
            return data;
        }

        public JsonData Login(string userName, string pass, Action<JsonData> _callBack)
        {
            int uid = PlayerPrefs.GetInt("account.uid." + userName);
            if (uid == 0 || PlayerPrefs.GetString("account.pass." + userName) != pass)
                return Reply("err", "Wrong account name or password", _callBack);
            JsonData data = new JsonData();
            data["uid"] = uid;
            data["name"] = userName;
            if (_callBack != null) _callBack(data);
            return data;
        }

        public void onLogin(JsonData data)
        {
            if (data.Contains("err"))
            {
                TipPanel.showTip(data["err"].ToString());
                return;
            }
            UserVO.uid = (int)data["uid"];
            UserVO.name = (string)data["name"];
            foreach (Action<JsonData> callback in loginCallbacks) callback(data);
        }

        public void addOnLogin(Action<JsonData> callback) { loginCallbacks.Add(callback); }
    }
}
