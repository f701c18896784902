/*
 * Contract for an SDK wrapper whose account, order and verify calls report results as JsonData
 * through callbacks; Login, Register and AddEmail also return JsonData directly.
 */
using System;
using LitJson;

namespace sdk
{
    public interface ISDK
    {
        void Init();
        string getChannelID();
        void Verify(Action<JsonData> _callBack);
        void GenOrder(string fpid, Action<JsonData> _callBack);
        JsonData Login(string userName, string pass, Action<JsonData> _callBack);
        void ResetPass();
        JsonData Register(string userName, string pass, string email, Action<JsonData> _callBack);
        JsonData AddEmail(string userName, string pass, string email, Action<JsonData> _callBack);
        JsonData Register1();
        void onLogin(JsonData data);
        /// <summary>
        /// addOnLogin takes a callback, separate from onLogin, which receives login data.
        /// </summary>
        void addOnLogin(Action<JsonData> callback);
        void setShow(bool bl);
        void cleanObj();
        string getChargeChannel();
        JsonData editProfile(string newPass, string email);
    }
}
