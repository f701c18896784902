// The start: plays the Unity engine for the game's first scene, the logo scene. It publishes the
// bundles, builds the scene, ends the logo animation and runs frames until the game is ready.
using System;
using System.IO;
using System.Linq;
using AssetBundles;
using LitJson;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// The logo scene, its animation ended: AssetBundleUpdate pointed at the bundle server, and LogoScript.
    /// </summary>
    public static AssetBundleUpdate BuildLogoScene(string url)
    {
        GameObject logo = new GameObject("Logo");
        AssetBundleUpdate update = logo.AddComponent<AssetBundleUpdate>();
        update.downloadURL = url;
        LogoScript logoScript = logo.AddComponent<LogoScript>();
        logoScript.updateTesting = update;
        logoScript.EndLogo();
        return update;
    }

    static int Main()
    {
        Application.persistentDataPath = Path.Combine(AppContext.BaseDirectory, "save");
        string url = BundleServer.Publish(Path.Combine(AppContext.BaseDirectory, "Bundles"), Path.Combine(AppContext.BaseDirectory, "server"));
        AssetBundleUpdate update = BuildLogoScene(url);

        string shown = null;
        for (int frame = 0; frame < 3000 && !LogoScript.isOk && !EngineHost.quitRequested; frame++)
        {
            EngineHost.Frame();
            if (update.testingUI && update.testingUI.downloadInfo.text != string.Empty && update.testingUI.downloadInfo.text != shown)
                Console.WriteLine("Update screen: " + (shown = update.testingUI.downloadInfo.text));
        }
        if (!LogoScript.isOk)
        {
            Console.WriteLine(EngineHost.quitRequested ? "The game quit." : "Timed out before the game was ready.");
            return 1;
        }
        JsonData cached = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AssetBundleUpdate.CachePath, "version.json")))["bundles"];
        Console.WriteLine("Loaded " + cached.Count + " bundles: " + string.Join(", ", Enumerable.Range(0, cached.Count).Select(i => (string)cached[i]["name"])));
        Console.WriteLine("Language table: loginPanel.1 = \"" + Language.Get("loginPanel.1") + "\"");
        Console.WriteLine("Downloaded this run: " + (shown == null ? "nothing, all cached" : shown));
        return 0;
    }
}
