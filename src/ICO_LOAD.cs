/*
 * Shows a sprite on this object's Image and hides the object when there is nothing to show. The
 * sprite is either loaded from an asset bundle path through Func.getResourcesImage or passed in
 * directly. saveUrl holds the path last loaded, so repeat calls with that path do nothing; passing
 * a sprite clears it, so the next path load runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ICO_LOAD : MonoBehaviour
{
    [SerializeField]
    private string url;
    public static Color ColorAN = new Color(0.5f, 0.5f, 0.5f);
    private string saveUrl;
    private Sprite assignedSprite;


    void Awake()
    {
        // A sprite passed before the first activation, which is what runs Awake, is kept instead
        // of being replaced by the serialized url.
        if(assignedSprite==null)
                    loadTexture(url);    
    }

    /// <summary>
    /// 加载图片
    /// </summary>
    public void loadTexture(string _url)
    {
        url = _url;
        // An empty url hides the icon, without touching the current sprite, and forgets the url
        // shown, so that loading it again shows it.
        if (_url == string.Empty)
        {
            saveUrl = null;
            gameObject.SetActive(false);
            return;
        }
        if (saveUrl == _url)
        {
            return;
        }
        saveUrl = _url;
        Sprite sprite = Func.getResourcesImage(_url);
        if (sprite != null)
        {
            gameObject.GetComponent<Image>().sprite = sprite;
            gameObject.SetActive(true);
        }
        else
        {
            Debuger.Log("加载图片失败：  " + _url);
            gameObject.SetActive(false);
        }
        // Every path load, failed ones included, drops any material set by setMaterial.
        gameObject.GetComponent<Image>().material = null;
    }

    /// <summary>
    /// 加载图片
    /// </summary>
    public void loadTexture(Sprite sp)
    {
        assignedSprite = sp;
        saveUrl = null;
       
        if (sp != null)
        {
            gameObject.GetComponent<Image>().sprite = sp;
            gameObject.SetActive(true);
        }
        else
        {
            Debuger.Log("加载图片失败：  ");
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 设置颜色
    /// </summary>
    public void setColor(Color _color)
    {
        gameObject.GetComponent<Image>().color = _color;
    }

    /// <summary>
    /// 设置材料
    /// </summary>
    public void setMaterial(Material mater)
    {
        gameObject.GetComponent<Image>().material = mater;
    }

    void OnDestroy()
    {
        gameObject.GetComponent<Image>().sprite = null;
        Destroy(gameObject);
    }
}
