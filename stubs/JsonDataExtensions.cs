// Stand-in for a member LitJson 0.19.0 lacks: JsonData.Contains(key), answered as ContainsKey.
namespace LitJson
{
    public static class JsonDataExtensions
    {
        public static bool Contains(this JsonData data, string key) { return data.ContainsKey(key); }
    }
}
