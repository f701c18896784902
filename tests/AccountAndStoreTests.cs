/*
 * Drives the sign-in panel and the store SDK component through whole user flows on the test engine
 * host, checking texts, stored fields and callbacks. Login builds a LoginPanel by hanging Text and
 * InputField children onto its fields by name and then advances one frame before the panel is
 * used. Tips are read and dismissed through the shown TipPanel. An EngineHost.Reset followed by a
 * fresh Login marks a restart, so the filled fields asserted after it must come from what was kept
 * across the reset. The store test seeds the base_charge table and the pet list before the SDK
 * starts; the user level of 7 asserted later is the seeded pet's lv.
 */
using com.xinglong.starsdk;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AccountAndStoreTests : SceneTest
{
    static string Tip() { return Shown<TipPanel>("tipPanel").txtTip.text; }

    static void CloseTip()
    {
        Shown<TipPanel>("tipPanel").ClickOK();
        EngineHost.Frame();
    }

    static LoginPanel Login()
    {
        LoginPanel panel = Add<LoginPanel>("login panel");
        // Each listed name is both the child object's name and the panel field that SetField
        // stores it in, so these lists must match the panel's field names.
        foreach (string name in new[] { "login", "register", "topTxt", "usernameTxt", "passwordTxt", "toggleTxt", "buttonTxt", "txt1", "txt2", "txt3", "txt4" })
        {
            GameObject go = Child(panel.gameObject, name);
            go.AddComponent<Text>();
            SetField(panel, name, go);
        }
        foreach (string name in new[] { "userNameLogin", "passwordLogin", "userNameRegister", "passwordRegister" })
        {
            GameObject go = Child(panel.gameObject, name);
            go.AddComponent<InputField>();
            SetField(panel, name, go);
        }
        // The toggles are assigned as Toggle components, while the fields filled above hold
        // GameObjects.
        panel.loginToggle = Child(panel.gameObject, "loginToggle").AddComponent<Toggle>();
        panel.registerToggle = Child(panel.gameObject, "registerToggle").AddComponent<Toggle>();
        EngineHost.Frame();
        return panel;
    }

    static string Text(GameObject go) { return go.GetComponent<InputField>().text; }

    [Fact]
    public void RegisterLoginAndRememberThePassword()
    {
        // The language bundle must be loaded before the panel starts, or the title check below
        // cannot match.
        LoadBundles("language");
        GameVO.isdk = new sdk.AccountSDK();
        string loggedIn = null;
        // The callback stores the reported name, so loggedIn stays null until a login is reported.
        GameVO.isdk.addOnLogin(jd => loggedIn = (string)jd["name"]);
        LoginPanel panel = Login();
        Assert.Equal("Sign in", panel.topTxt.GetComponent<Text>().text);

        panel.onGotoRegister();
        panel.userNameRegister.GetComponent<InputField>().text = "ann";
        panel.passwordRegister.GetComponent<InputField>().text = "secret";
        // The agreement toggle is still off on this first attempt, so registering must stop at a
        // tip.
        panel.onClickRegister();
        Assert.Equal("Please agree to the user agreement first", Tip());
        CloseTip();
        panel.registerToggle.isOn = true;
        // With the agreement accepted, registering switches to the login view and copies the new
        // name and password into it.
        panel.onClickRegister();
        Assert.True(panel.login.activeSelf);
        Assert.False(panel.register.activeSelf);
        Assert.Equal("ann", Text(panel.userNameLogin));
        Assert.Equal("secret", Text(panel.passwordLogin));
        // Registering the same name a second time must be refused.
        panel.onClickRegister();
        Assert.Equal("That account name is taken", Tip());
        CloseTip();

        panel.passwordLogin.GetComponent<InputField>().text = "wrong";
        panel.onClickLogin();
        Assert.Equal("Wrong account name or password", Tip());
        Assert.Null(loggedIn);
        CloseTip();

        // The new panel is expected to refill the saved name and password, and logging in with
        // them reports that name to the callback and to UserVO.
        EngineHost.Reset();
        panel = Login();
        Assert.Equal("ann", Text(panel.userNameLogin));
        Assert.Equal("secret", Text(panel.passwordLogin));
        panel.onClickLogin();
        Assert.Equal("ann", loggedIn);
        Assert.Equal("ann", UserVO.name);

        // onClickRegister1 is expected to log in a generated account whose name starts with
        // "guest" and to put that name in the login field.
        panel.onClickRegister1();
        Assert.StartsWith("guest", loggedIn);
        Assert.Equal(loggedIn, Text(panel.userNameLogin));

        // With loginToggle off, savePassword must keep the name but not the password across the
        // next reset.
        panel.loginToggle.isOn = false;
        panel.savePassword();
        EngineHost.Reset();
        panel = Login();
        Assert.Equal(loggedIn, Text(panel.userNameLogin));
        Assert.Equal(string.Empty, Text(panel.passwordLogin));

        // Both links are read back from EngineHost.openedURL, and the reset link ends with the
        // current account name.
        panel.checkInfo();
        Assert.EndsWith("agreement.html", EngineHost.openedURL);
        panel.forgetPassword();
        Assert.EndsWith("ResetPass.php?username=" + loggedIn, EngineHost.openedURL);
    }

    [Fact]
    public void TheSdkSignsInRefreshesTheStoreAndPays()
    {
        GameVO.isdk = new sdk.AccountSDK();
        Singleton.Instance.InitDB();
        // Two store rows are seeded, but only gems.small gets a store detail below, so only row 1
        // can be refreshed.
        Singleton.Instance.DBH.Execute("INSERT INTO base_charge (id, fpid, name, info, price) VALUES (1, 'gems.small', 'Gems', 'A few gems', 1), (2, 'gems.big', 'More gems', 'Many gems', 9)");
        DataPort.pet.list.Clear();
        DataPort.pet.list.Add(new User_pet { pid = 1001, lv = 7 });
        GameObject go = new GameObject("sdk");
        SDKConnector store = go.AddComponent<SDKConnector>();
        // The detail's price of 6.5 is what the refresh is expected to copy into row 1, while row
        // 2, with no detail, is hidden with isShow 0.
        store.Details.Add(new StarSkuDetail { fpid = "gems.small", price = "6.5" });
        DragonStarSDK sdk = go.AddComponent<DragonStarSDK>();
        EngineHost.Frame();
        Assert.True(DragonStarSDK.inited);

        JsonData login = null;
        sdk.login(jd => login = jd);
        // Runs 0.2 seconds of frames before the login answer is read.
        EngineHost.Run(0.2f);
        Assert.Equal("0", (string)login["code"]);
        Base_charge small = Singleton.Instance.DBH.SelectFirstDB<Base_charge>("base_charge", "id=1", string.Empty);
        Assert.Equal(new object[] { 1, 6.5f }, new object[] { small.isShow, small.price });
        Assert.Equal(0, Singleton.Instance.DBH.SelectFirstDB<Base_charge>("base_charge", "id=2", string.Empty).isShow);

        string paid = null;
        // A purchase shows the noTouch blocker at once and fills payInfo: the order id starts with
        // the product id, and the price, name and level come from the detail, the table row and
        // the seeded pet.
        sdk.Purchase("gems.small", "x", msg => paid = msg);
        Assert.True(GameObject.Find("noTouch(Clone)"));
        Assert.StartsWith("gems.small-", store.payInfo.cporderid);
        Assert.Equal(new[] { "6.5", "Gems", "7", "x" }, new[] { store.payInfo.price, store.payInfo.productName, store.payInfo.userLv, store.payInfo.extra });
        // Before any nextPayAnswer is set, the next frame removes the blocker and leaves the
        // callback unset.
        EngineHost.Frame();
        Assert.Null(paid);
        Assert.False(GameObject.Find("noTouch(Clone)"));

        store.nextPayAnswer = "{\"code\":\"0\",\"msg\":\"paid\"}";
        // With "1" as the extra argument, the price sent is expected to be "0".
        sdk.Purchase("gems.small", "x", msg => paid = msg, "1");
        Assert.Equal("0", store.payInfo.price);
        EngineHost.Frame();
        Assert.Contains("paid", paid);

        store.nextPayAnswer = "{\"code\":\"2\",\"msg\":\"The card was refused\"}";
        // This callback would clear paid, so the NotNull check below shows that a failed answer
        // does not call it; its msg goes to a tip instead.
        sdk.Purchase("gems.small", "x", msg => paid = null);
        EngineHost.Frame();
        Assert.NotNull(paid);
        Assert.Equal("The card was refused", Tip());

        // The submitted level is again the pet's 7, and the float view flag follows show and hide.
        sdk.submit();
        Assert.Equal("7", store.extendData.userLv);
        sdk.showFloatView();
        Assert.True(store.floatViewShown);
        sdk.hideFloatView();
        Assert.False(store.floatViewShown);
        sdk.logout();
        EngineHost.Frame();

        // doExit is expected to open the quit panel and set Global.status from 2 back to 0.
        Global.status = 2;
        sdk.doExit("{}");
        Assert.True(GameObject.Find("quitPanel(Clone)"));
        Assert.Equal(0, Global.status);
    }
}
