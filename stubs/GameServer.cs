// Stand-in for the game's server: listens on 127.0.0.1 (a port given, or a free one) and
// answers one JSON object a line, {"id", "api", "data"} with {"id", "data"}, for the calls the
// game makes: ADS.clickAds, ADS.subNum, ADS.updata and Share.shareCompletePrize.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using LitJson;

public class GameServer : IDisposable
{
    // The reward of an ad watch by ad type (0 gold, 1 action points), and of a finished share.
    public const int GoldReward = 1000, ActionReward = 10, ShareReward = 50;
    readonly TcpListener listener;
    public int port { get; private set; }

    public GameServer(int port = 0)
    {
        listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        this.port = ((IPEndPoint)listener.LocalEndpoint).Port;
        Task.Run(Accept);
    }

    async Task Accept()
    {
        try
        {
            while (true)
            {
                TcpClient client = await listener.AcceptTcpClientAsync();
                _ = Task.Run(() => Serve(client));
            }
        }
        catch (Exception) { }
    }

    static void Serve(TcpClient client)
    {
        using (client)
        using (StreamReader reader = new StreamReader(client.GetStream()))
        using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true })
        {
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    JsonData request = JsonMapper.ToObject(line);
                    JsonData reply = new JsonData();
                    reply["id"] = request["id"];
                    reply["data"] = Handle((string)request["api"], request["data"]);
                    writer.WriteLine(reply.ToJson());
                }
            }
            catch (IOException) { }
        }
    }

    static JsonData Handle(string api, JsonData data)
    {
        JsonData answer = new JsonData();
        answer["ok"] = 1;
        switch (api)
        {
            case "ADS.clickAds":
            case "ADS.updata":
                break;
            case "ADS.subNum":
                int isComplete = (int)data["isComplete"];
                int reward = (int)data["type"] == 1 ? ActionReward : GoldReward;
                answer["isComplete"] = isComplete;
                answer["num"] = isComplete == 1 ? reward : reward / 2;
                break;
            case "Share.shareCompletePrize":
                answer["num"] = ShareReward;
                break;
            default:
                answer["ok"] = 0;
                answer["err"] = "unknown api " + api;
                break;
        }
        return answer;
    }

    public void Dispose() { listener.Stop(); }
}
