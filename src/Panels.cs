/*
 * UI helpers built from prefabs under Resources "FuncModule/". Each static show method
 * instantiates the prefab and fills its serialized fields. The panels destroy themselves from
 * their button handlers. NoTouch instead keeps a single blocker that it only activates and
 * deactivates.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// One touch blocker kept across scenes; its child "loading" shows when asked.
/// </summary>
public class NoTouch
{
    private static GameObject blocker;

    public static void Show(bool showLoading = false)
    {
        // Unity's null check is also true after the blocker was destroyed, so a new one is
        // instantiated then.
        if (!blocker)
        {
            blocker = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("FuncModule/noTouch"));
            UnityEngine.Object.DontDestroyOnLoad(blocker);
        }
        blocker.SetActive(true);
        // A name without a slash is searched only among the blocker's direct children; if none is
        // found, the blocker still shows.
        Transform loading = blocker.transform.Find("loading");
        if (loading != null)
        {
            loading.gameObject.SetActive(showLoading);
        }
    }

    public static void Hide()
    {
        if (blocker)
        {
            blocker.SetActive(false);
        }
    }
}

public class TipPanel : MonoBehaviour
{
    public Text txtTip;
    public GameObject btnClose;
    private Action onOK;

    /// <summary>
    /// With mustConfirm the close button is hidden, so only OK closes the tip.
    /// </summary>
    public static void showTip(string tip, Action onOK = null, bool mustConfirm = false)
    {
        // Each call makes a new panel, so several tips can be open at once.
        GameObject go = Instantiate(Resources.Load<GameObject>("FuncModule/tipPanel"));
        TipPanel panel = go.GetComponent<TipPanel>();
        panel.txtTip.text = tip;
        panel.onOK = onOK;
        panel.btnClose.SetActive(!mustConfirm);
    }

    public void ClickOK()
    {
        // Destroy takes effect at the end of the frame, so onOK still runs, and it may open
        // another tip.
        Destroy(gameObject);
        if (onOK != null)
            onOK();
    }

    public void ClickClose()
    {
        Destroy(gameObject);
    }
}

public class PanelGetPrize : MonoBehaviour
{
    public Text txtTitle;
    public Text txtNum;
    public Text txtInfo;
    public Image icon;

    public static void ShowGetPrize(string title, string iconUrl, int num, string info = "", GameObject parent = null)
    {
        GameObject go = Instantiate(Resources.Load<GameObject>("FuncModule/panelGetPrize"));
        if (parent != null)
        {
            // Passing false keeps the prefab's local layout under the new parent instead of its
            // world position.
            go.transform.SetParent(parent.transform, false);
        }
        PanelGetPrize panel = go.GetComponent<PanelGetPrize>();
        panel.txtTitle.text = title;
        panel.icon.sprite = Func.getResourcesImage(iconUrl);
        panel.txtNum.text = num.ToString();
        panel.txtInfo.text = info;
    }

    public static void ShowGetPrize(string title, string iconUrl, int num, GameObject parent)
    {
        // Lets a parent be given without info; the info text is then empty.
        ShowGetPrize(title, iconUrl, num, string.Empty, parent);
    }

    public void ClickOK()
    {
        Destroy(gameObject);
        // This step is recorded only when BtnCloseGold is the tutorial's current step, since
        // finshMission checks that.
        TeachManager.finshMission(TeachManager.BtnCloseGold);
    }
}

public class Gold_Spar : MonoBehaviour
{
    public GameObject gold;
    public GameObject spar;

    /// <summary>
    /// 1 shows the gold mark, 2 the spar mark.
    /// </summary>
    public void setType(int type)
    {
        // Any other type hides both marks.
        gold.SetActive(type == 1);
        spar.SetActive(type == 2);
    }
}
