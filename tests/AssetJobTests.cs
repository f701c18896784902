/*
 * Checks the loading progress bar, bundle icons, the copy and fight table reads and screenshot
 * files on the test engine host. ProgressBar builds an inactive LoadProgressUI and fills its
 * Progress, Background and txtPro fields with SetField, and the tests read them back with Field.
 * Icon likewise makes an inactive ICO_LOAD with its url set, so the test can watch activation load
 * the sprite. Screenshot sizes are checked as width × height × 3 bytes because the stub encoders
 * return the raw pixels.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AssetJobTests : SceneTest
{
    static LoadProgressUI ProgressBar()
    {
        GameObject go = new GameObject("progress");
        go.SetActive(false);
        LoadProgressUI ui = go.AddComponent<LoadProgressUI>();
        SetField(ui, "Progress", Child(go, "bar").AddComponent<Slider>());
        SetField(ui, "Background", Child(go, "bg").AddComponent<Image>());
        SetField(ui, "txtPro", Child(go, "txt").AddComponent<Text>());
        return ui;
    }

    [Fact]
    public void TheProgressBarFollowsItsHandlesToTheEnd()
    {
        LoadProgressUI ui = ProgressBar();
        LoadingProgressInfo level = ui.AddHandle(LoadingProgressInfo.ProgressType.Level, null, null);
        level.levelAsync = new AsyncOperation();
        LoadingProgressInfo resources = ui.AddHandle(LoadingProgressInfo.ProgressType.Resources, null, null);
        resources.resourcesRequest = new ResourceRequest();
        int handleDone = 0;
        // The custom handle is given 2 as its last argument and finishes below once customProgress
        // reaches 2.
        LoadingProgressInfo custom = ui.AddHandle(LoadingProgressInfo.ProgressType.Custom, null, (u, h) => handleDone++, 2);
        float lastProgress = -1;
        bool completed = false;
        // The third argument, 0.5, acts as a delay before the bar shows: the checks below find it
        // hidden at 0.4 seconds and visible by 0.6.
        Assert.True(ui.StartProgress((u, p) => lastProgress = p, u => completed = true, 0.5f));

        level.levelAsync.progress = 1;
        EngineHost.Run(0.4f);
        Assert.False(ui.gameObject.activeSelf);
        // Only one of three handles is done, yet the text is 25% and not 33%, so it is not simply
        // the share of finished handles.
        Assert.Equal("25%", Field<Text>(ui, "txtPro").text);
        EngineHost.Run(0.2f);
        Assert.True(ui.gameObject.activeSelf);

        resources.resourcesRequest.progress = 1;
        custom.customProgress = 2;
        EngineHost.Frame();
        EngineHost.Frame();
        Assert.True(completed);
        Assert.Equal(1, lastProgress);
        Assert.Equal(1, handleDone);
        Assert.Equal("100%", Field<Text>(ui, "txtPro").text);
        Assert.False(ui.gameObject.activeSelf);
        Assert.Empty(ui.progressHandlesList);
    }

    [Fact]
    public void BeginCancelAndBackground()
    {
        // The icon/load bundle must be loaded for the SetBackground check at the end.
        LoadBundles("icon/load");
        LoadProgressUI ui = ProgressBar();
        // Begin adds a single handle that holds the slider at 0 until EndBegin lets it reach 1 and
        // the list empties.
        ui.Begin();
        Assert.Single(ui.progressHandlesList);
        ui.StartProgress();
        EngineHost.Frame();
        Assert.Equal(0, Field<Slider>(ui, "Progress").value);
        ui.EndBegin();
        EngineHost.Frame();
        Assert.Equal(1, Field<Slider>(ui, "Progress").value);
        Assert.Empty(ui.progressHandlesList);

        ui.AddHandle(LoadingProgressInfo.ProgressType.Custom, null, null);
        ui.StartProgress();
        EngineHost.Run(1);
        Assert.True(ui.ProgressTime > 0);
        // The custom handle never finishes, so ProgressTime keeps growing until Cancel resets it
        // and clears the handles.
        ui.Cancel();
        EngineHost.Frame();
        Assert.Equal(0, ui.ProgressTime);
        Assert.Empty(ui.progressHandlesList);

        ui.SetBackground("load1");
        Assert.Equal("load1", Field<Image>(ui, "Background").sprite.name);
    }

    static ICO_LOAD Icon(string url)
    {
        GameObject go = new GameObject("icon");
        go.SetActive(false);
        go.AddComponent<Image>();
        ICO_LOAD icon = go.AddComponent<ICO_LOAD>();
        SetField(icon, "url", url);
        return icon;
    }

    [Fact]
    public void IconsShowTheirBundleSprite()
    {
        LoadBundles("icon/cost");
        ICO_LOAD icon = Icon("icon/cost/gold1");
        icon.gameObject.SetActive(true);
        Assert.Equal("gold1", icon.GetComponent<Image>().sprite.name);
        // The material set here is expected to be cleared by the next loadTexture call.
        icon.setMaterial(new Material());
        icon.loadTexture("icon/cost/spar6");
        Assert.Equal("spar6", icon.GetComponent<Image>().sprite.name);
        Assert.Null(icon.GetComponent<Image>().material);

        // An empty path hides the icon and a valid one shows it again, while a path missing from
        // the bundle hides it as well.
        icon.loadTexture(string.Empty);
        Assert.False(icon.gameObject.activeSelf);
        icon.loadTexture("icon/cost/spar6");
        Assert.True(icon.gameObject.activeSelf);
        // A sprite passed directly does not stop a later path from replacing it.
        icon.loadTexture(new Sprite());
        icon.loadTexture("icon/cost/spar6");
        Assert.Equal("spar6", icon.GetComponent<Image>().sprite.name);
        icon.loadTexture("icon/cost/none");
        Assert.False(icon.gameObject.activeSelf);

        // Built with a missing path, the icon stays inactive until a sprite is passed directly,
        // which shows it as given.
        icon = Icon("icon/cost/none");
        Sprite given = new Sprite();
        icon.loadTexture(given);
        Assert.True(icon.gameObject.activeSelf);
        Assert.Same(given, icon.GetComponent<Image>().sprite);
    }

    [Fact]
    public void CopyAndFightRowsAreRead()
    {
        Singleton.Instance.InitDB();
        // Row 3's wave text '7,8,9' parses into three ids, and the id-0 rows act as a fallback:
        // GetBaseCopy("third") and GetBaseFight("x") return them, while GetBaseFight("5"), a
        // number with no row, gives null.
        Singleton.Instance.DBH.Execute("INSERT INTO Base_copy VALUES (0, 1, 2, '9'), (3, 120, 0.5, '7,8,9'); INSERT INTO base_fight VALUES (0, 'none')");
        Assert.Equal(new[] { 7, 8, 9 }, FightEnemyData.getCopyWave(3));
        FightCopyData copy = FightEnemyData.getCopyData(3);
        Assert.Equal(new object[] { 3, 120f, 0.5f, 3 }, new object[] { copy.id, copy.goldNum, copy.GoldOut, copy.c_Wave.Count });
        Assert.Equal(3, FightEnemyData.GetBaseCopy("3").id);
        Assert.Equal("9", FightEnemyData.GetBaseCopy("third").Wave);
        Assert.Equal("none", FightEnemyData.GetBaseFight("x").data);
        Assert.Null(FightEnemyData.GetBaseFight("5"));
    }

    [Fact]
    public void ScreenshotsAreWritten()
    {
        ScreenShots shots = ScreenShots.Instance;
        Assert.Same(shots, ScreenShots.Instance);
        string jpg = Path.Combine(Application.persistentDataPath, "ScreenshotDefend.jpg");
        // The coroutine writes the JPG only once a frame has run.
        shots.StartCoroutine(shots.CaptureScreenshot2(new Rect(0, 0, 4, 2)));
        Assert.False(File.Exists(jpg));
        EngineHost.Frame();
        // 4 × 2 pixels × 3 bytes = 24, the raw size the stub encoder returns.
        Assert.Equal(4 * 2 * 3, new FileInfo(jpg).Length);

        string png = Path.Combine(Application.persistentDataPath, "ScreenshotDefend.png");
        Camera camera = Add<Camera>("camera");
        // The capture must leave camera.targetTexture and RenderTexture.active null again
        // afterwards.
        shots.CaptureByCamera(camera, new Rect(0, 0, 8, 8));
        Assert.Equal(8 * 8 * 3, new FileInfo(png).Length);
        Assert.Null(camera.targetTexture);
        Assert.Null(RenderTexture.active);
        // The offset rect still gives 4 × 2 × 3 = 24 bytes, so the size depends only on the rect's
        // width and height.
        shots.CaptureByCamera(camera, new Rect(8, 8, 4, 2));
        Assert.Equal(4 * 2 * 3, new FileInfo(png).Length);
        EngineHost.Frame();

        shots.CaptureScreenshot();
        // A full-screen capture writes Screen.width × Screen.height × 3 bytes over the JPG written
        // earlier.
        Assert.Equal(Screen.width * Screen.height * 3, new FileInfo(jpg).Length);
    }
}
