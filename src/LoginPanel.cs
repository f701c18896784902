/*
 * Runs the login and registration screens. Start localises the labels and restores the saved
 * username and the remember-password toggle, plus the saved password when that toggle is on. Each
 * button plays a click sound when SoundManage.single exists, then calls GameVO.isdk to log in or
 * register, or swaps the login and register panels. A successful registration copies the new
 * credentials into the login fields, turns remembering on and writes them to PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class LoginPanel : MonoBehaviour
{
    public GameObject login; //  登陆界面
    public GameObject register; // 注册界面
    public GameObject userNameLogin;
    public GameObject passwordLogin;
    public GameObject userNameRegister;
    public GameObject passwordRegister;
    public Toggle loginToggle; // 登陆界面记住密码
    public Toggle registerToggle; // 注册界面同意声明
    public GameObject topTxt,usernameTxt,passwordTxt,toggleTxt,buttonTxt,txt1,txt2,txt3,txt4;

    void Start()
    {
        topTxt.GetComponent<Text>().text = Language.Get("loginPanel.1");
        usernameTxt.GetComponent<Text>().text = Language.Get("loginPanel.2");
        passwordTxt.GetComponent<Text>().text = Language.Get("loginPanel.3");
        toggleTxt.GetComponent<Text>().text = Language.Get("loginPanel.4");
        buttonTxt.GetComponent<Text>().text = Language.Get("loginPanel.5");
        txt1.GetComponent<Text>().text = Language.Get("loginPanel.7");
        txt2.GetComponent<Text>().text = Language.Get("loginPanel.2");
        txt3.GetComponent<Text>().text = Language.Get("loginPanel.3");
        txt4.GetComponent<Text>().text = Language.Get("loginPanel.8");

        userNameLogin.GetComponent<InputField>().text = PlayerPrefs.GetString("userNameLogin", string.Empty);
        // The toggle is on only when the stored flag is exactly 1, and a missing key reads as 0.
        loginToggle.isOn = PlayerPrefs.GetInt("loginToggleIsOn") == 1 ? true : false;
        if (loginToggle.isOn)
        {
            passwordLogin.GetComponent<InputField>().text = PlayerPrefs.GetString("passwordLogin", string.Empty);
        }
        else{
            // With remembering off, any previously saved password is wiped at startup.
            PlayerPrefs.SetString("passwordLogin", string.Empty);
        }
    }

    // 登陆游戏
    public void onClickLogin() {
        if (SoundManage.single)
        {
            SoundManage.single.PlaySoundEF(SoundManage.NAME_EF_CLICK);
        }
        GameVO.isdk.Login(userNameLogin.GetComponent<InputField>().text, passwordLogin.GetComponent<InputField>().text, loginCallBack);
    }

    public void loginCallBack(JsonData jd) {
        // The login reply is handed straight to the SDK, and this panel does not inspect it.
        GameVO.isdk.onLogin(jd);
    }

    // 进入注册界面
    public void onGotoRegister() {
        if (SoundManage.single)
        {
            SoundManage.single.PlaySoundEF(SoundManage.NAME_EF_CLICK);
        }
        login.SetActive(false);
        register.SetActive(true);
    }

    // 注册界面返回
    public void onClickBack() {
        if (SoundManage.single)
        {
            SoundManage.single.PlaySoundEF(SoundManage.NAME_EF_CLICK);
        }
        login.SetActive(true);
        register.SetActive(false);
    }

    // 注册游戏
    public void onClickRegister() {
        if (SoundManage.single)
        {
            SoundManage.single.PlaySoundEF(SoundManage.NAME_EF_CLICK);
        }
        // Registration is refused, with a tip, until the agreement toggle is checked.
        if (!registerToggle.isOn)
        {
            TipPanel.showTip(Language.Get("loginPanel.6"));
            return;
        }
        GameVO.isdk.Register(userNameRegister.GetComponent<InputField>().text, passwordRegister.GetComponent<InputField>().text, "", registerCallBack);
    }

    public void registerCallBack(JsonData jd) {
        // A reply containing an err key shows that text and leaves the register panel open.
        if (jd.Contains("err")) {
            Debuger.Log(jd["err"].ToString());
            TipPanel.showTip(jd["err"].ToString());
            return;
        }
        // On success the panel returns to login with the new credentials filled in and saved, so
        // the player can log in directly.
        login.SetActive(true);
        register.SetActive(false);
        userNameLogin.GetComponent<InputField>().text = userNameRegister.GetComponent<InputField>().text;
        passwordLogin.GetComponent<InputField>().text = passwordRegister.GetComponent<InputField>().text;
        loginToggle.isOn = true;
        PlayerPrefs.SetInt("loginToggleIsOn", 1);
        PlayerPrefs.SetString("userNameLogin", userNameLogin.GetComponent<InputField>().text);
        PlayerPrefs.SetString("passwordLogin", passwordLogin.GetComponent<InputField>().text);
    }

    public void onClickRegister1() {
        if (SoundManage.single)
        {
            SoundManage.single.PlaySoundEF(SoundManage.NAME_EF_CLICK);
        }
        // Register1 returns its result directly rather than through a callback; on error the msg
        // field is shown while err is logged.
        JsonData jd = GameVO.isdk.Register1();
        if (jd.Contains("err")) {
            Debuger.Log(jd["err"].ToString());
            TipPanel.showTip(jd["msg"].ToString());
            return;
        }
        login.SetActive(true);
        register.SetActive(false);
        // The generated name and initPass become the login credentials, are saved, and login
        // starts at once.
        userNameLogin.GetComponent<InputField>().text = jd["name"].ToString();

        passwordLogin.GetComponent<InputField>().text = jd["initPass"].ToString();
        loginToggle.isOn = true;
        PlayerPrefs.SetInt("loginToggleIsOn", 1);
        PlayerPrefs.SetString("userNameLogin", userNameLogin.GetComponent<InputField>().text);
        PlayerPrefs.SetString("passwordLogin", passwordLogin.GetComponent<InputField>().text);
        onClickLogin();
    }

    public void checkInfo() {
        if (SoundManage.single)
        {
            SoundManage.single.PlaySoundEF(SoundManage.NAME_EF_CLICK);
        }
        Application.OpenURL("http://www.gameportal.example/agreement.html");
    }

    public void savePassword() {
        if (SoundManage.single)
        {
            SoundManage.single.PlaySoundEF(SoundManage.NAME_EF_CLICK);
        }
        // Stores the toggle state, and turning it off also wipes the saved password.
        if (loginToggle.isOn)
        {
            PlayerPrefs.SetInt("loginToggleIsOn", 1);
        }
        else
        {
            PlayerPrefs.SetInt("loginToggleIsOn", 0);
            PlayerPrefs.SetString("passwordLogin", string.Empty);
        }
    }

    public void forgetPassword() {
        if (SoundManage.single)
        {
            SoundManage.single.PlaySoundEF(SoundManage.NAME_EF_CLICK);
        }
        // The username is escaped with Uri.EscapeDataString so spaces and symbols survive in the
        // query string.
        Application.OpenURL(string.Concat("http://203.0.113.10/auth/client/getPass/ResetPass.php", "?username=",System.Uri.EscapeDataString(userNameLogin.GetComponent<InputField>().text)));
    }
    public void endEidt()
    {
        // Clears only the password field and leaves the copy stored in PlayerPrefs untouched.
        passwordLogin.GetComponent<InputField>().text = string.Empty;
    }
}
