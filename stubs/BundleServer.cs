// Stand-in for the editor's bundle build and the resource server: every folder that holds files
// becomes a zip bundle named by its path in lower case, listed in version.json with a hash of
// its files' names and contents (an unchanged bundle keeps its hash) and its size.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using LitJson;

public static class BundleServer
{
    /// <summary>
    /// Publishes the bundles of sourceFolder into outFolder; returns outFolder's file:// address.
    /// </summary>
    public static string Publish(string sourceFolder, string outFolder)
    {
        JsonData bundles = new JsonData();
        bundles.SetJsonType(JsonType.Array);
        foreach (string folder in Directory.GetDirectories(sourceFolder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
        {
            string[] files = Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal).ToArray();
            if (files.Length == 0) continue;
            string name = Path.GetRelativePath(sourceFolder, folder).Replace('\\', '/').ToLowerInvariant();
            string bundle = Path.Combine(outFolder, name);
            Directory.CreateDirectory(Path.GetDirectoryName(bundle));
            File.Delete(bundle);
            using (MemoryStream hashed = new MemoryStream())
            {
                using (ZipArchive zip = ZipFile.Open(bundle, ZipArchiveMode.Create))
                    foreach (string file in files)
                    {
                        zip.CreateEntryFromFile(file, Path.GetFileName(file));
                        byte[] fileName = Encoding.UTF8.GetBytes(Path.GetFileName(file));
                        hashed.Write(fileName, 0, fileName.Length);
                        byte[] content = File.ReadAllBytes(file);
                        hashed.Write(content, 0, content.Length);
                    }
                JsonData entry = new JsonData();
                entry["name"] = name;
                entry["hash128"] = Convert.ToHexString(MD5.HashData(hashed.ToArray())).ToLowerInvariant();
                entry["size"] = new FileInfo(bundle).Length;
                bundles.Add(entry);
            }
        }
        JsonData version = new JsonData();
        version["bundles"] = bundles;
        File.WriteAllText(Path.Combine(outFolder, "version.json"), version.ToJson());
        return "file://" + Path.GetFullPath(outFolder);
    }
}
