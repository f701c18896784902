/*
 * Captures the screen or a camera's view into the shared screenShot texture and writes it under
 * Application.persistentDataPath, replacing the previous file of the same name. Instance creates
 * the object from the Resources prefab 'ScreenShots' on first use.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using UnityEngine.UI;

public class ScreenShots : MonoBehaviour
{
    public Texture2D screenShot;

    static ScreenShots _instance = null;
    public static ScreenShots Instance
    {
        get
        {

            // Unity's null check is also true once the instance has been destroyed, so a new one
            // is made then.
            if (_instance == null)
            {
                GameObject prefab = Resources.Load<GameObject>("ScreenShots");
                _instance = Instantiate(prefab).GetComponent<ScreenShots>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 带矩形范围的截屏
    /// </summary>
    public IEnumerator CaptureScreenshot2(Rect rect)
    {
        // ReadPixels from the screen needs the finished frame. This coroutine has to be started
        // with StartCoroutine.
        yield return new WaitForEndOfFrame();

        Destroy(screenShot);
        screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);

        screenShot.ReadPixels(rect, 0, 0);
        screenShot.Apply();
        //转换为字节流
        byte[] bytes = screenShot.EncodeToJPG();//格式压缩到JPG  
        //写文件  
        string filename = Application.persistentDataPath + "/ScreenshotDefend.jpg";
        File.WriteAllBytes(filename, bytes);
    }

    //截取指定目标相机的图像
    public void CaptureByCamera(Camera mCamera,Rect mRect)
    {
        // mRect must fit within this screen-size target, because ReadPixels reads from it as the
        // active RenderTexture.
        RenderTexture mRender = new RenderTexture(Screen.width, Screen.height, 0);

        //临时设置相关相机的targetTexture为 rt, 并手动渲染相关相机
        mCamera.targetTexture = mRender;
        mCamera.Render();

        //激活这个rt, 并从中读取像素。
        RenderTexture.active = mRender;
        Destroy(screenShot);
        screenShot = new Texture2D((int)mRect.width, (int)mRect.height, TextureFormat.RGB24,false);
        screenShot.ReadPixels(mRect, 0, 0);// 注：这个时候, 它是从RenderTexture.active中读取像素
        screenShot.Apply();

        //重置相关参数，以使用camera继续在屏幕上显示
        mCamera.targetTexture = null;
        // Restores the camera to the screen and clears the active target before mRender is
        // destroyed.
        RenderTexture.active = null;

        //最后将这些纹理数据，成一个png图片文件
        Destroy(mRender);
        byte[] bytes = screenShot.EncodeToPNG();
        string filename = Application.persistentDataPath + "/ScreenshotDefend.png";
        File.WriteAllBytes(filename, bytes);
    }

    public void CaptureScreenshot()
    {
        Application.CaptureScreenshot("ScreenshotDefend.jpg");
    }

}
