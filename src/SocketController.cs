/*
 * Sends JSON requests over one TCP connection and hands each reply to the waiting callback. api
 * creates a persistent component on first use. Send gives each request a new id, stores its
 * callback in waiting and writes one line, connecting first when needed. Update then reads lines
 * until every waiting id is answered. Answer removes the entry, hides the loading blocker and
 * calls the callback. Any failure closes the client, so the next Send reconnects and pending
 * requests receive null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using LitJson;

/// <summary>
/// The game server's connection: one JSON request a line, {"id", "api", "data"}, answered by
/// {"id", "data"}. Replies are read in Update, so each callback runs on the main thread.
/// </summary>
public class SocketController : MonoBehaviour
{
    /// <summary>
    /// host and port are read only when connecting, so a change takes effect after the connection
    /// closes.
    /// </summary>
    public static string host = "127.0.0.1";
    public static int port = 7100;
    private static SocketController single;
    private TcpClient client;
    private StreamReader reader;
    private StreamWriter writer;
    private int lastId;
    /// <summary>
    /// Per request id: its callback, and whether this request showed the loading blocker.
    /// </summary>
    private Dictionary<int, KeyValuePair<Action<JsonData>, bool>> waiting = new Dictionary<int, KeyValuePair<Action<JsonData>, bool>>();

    /// <summary>
    /// callBack gets the reply's data on a later frame, or null when the server can't be reached.
    /// </summary>
    public static void api(string name, JsonData data, Action<JsonData> callBack, bool showLoading = false)
    {
        if (!single)
        {
            GameObject go = new GameObject("SocketController");
            DontDestroyOnLoad(go);
            single = go.AddComponent<SocketController>();
        }
        single.Send(name, data, callBack, showLoading);
    }

    public static void showLoading()
    {
        NoTouch.Show(true);
    }

    public static void hideLoading()
    {
        NoTouch.Hide();
    }

    private void Send(string name, JsonData data, Action<JsonData> callBack, bool loading)
    {
        if (loading)
            showLoading();
        // Ids start at 1 and grow by one for each request.
        int id = ++lastId;
        waiting[id] = new KeyValuePair<Action<JsonData>, bool>(callBack, loading);
        // A JsonData created empty has no type; making it an object writes it as {}.
        if (data != null && data.GetJsonType() == JsonType.None)
            data.SetJsonType(JsonType.Object);
        JsonData request = new JsonData();
        request["id"] = id;
        request["api"] = name;
        request["data"] = data;
        try
        {
            if (client == null)
            {
                // Connects synchronously. If this fails, the request stays in waiting and Update
                // answers it with null because client is then null.
                client = new TcpClient(host, port);
                NetworkStream stream = client.GetStream();
                // ReadLine in Update can block the main thread up to 10 seconds; a timeout throws,
                // and the client is closed.
                stream.ReadTimeout = 10000;
                reader = new StreamReader(stream);
                writer = new StreamWriter(stream) { AutoFlush = true };
            }
            writer.WriteLine(request.ToJson());
        }
        catch (Exception e)
        {
            Debuger.Log("SocketController: " + e.Message);
            Close();
        }
    }

    void Update()
    {
        // The keys are copied because Answer removes entries and callbacks may add new ones;
        // requests added now wait for the next frame.
        foreach (int id in waiting.Keys.ToList())
        {
            // Lines are read until this id is answered. Replies to other ids are dispatched along
            // the way, so later ids in the copy may already be gone.
            while (waiting.ContainsKey(id))
            {
                JsonData reply = null;
                try
                {
                    if (client != null)
                        reply = JsonMapper.ToObject(reader.ReadLine());
                }
                catch (Exception e)
                {
                    Debuger.Log("SocketController: " + e.Message);
                    Close();
                }
                // Without a reply, the current id is answered with null; once the connection is
                // down, each pending request gets null in this same frame.
                if (reply == null)
                    Answer(id, null);
                else
                    Answer((int)reply["id"], reply["data"]);
            }
        }
    }

    private void Answer(int id, JsonData data)
    {
        KeyValuePair<Action<JsonData>, bool> request;
        // A reply whose id is not waiting, or was already answered, is dropped.
        if (!waiting.TryGetValue(id, out request))
            return;
        // The entry is removed before the callback, so the request cannot be answered twice even
        // if the callback sends again.
        waiting.Remove(id);
        if (request.Value)
            hideLoading();
        if (request.Key != null)
            request.Key(data);
    }

    private void Close()
    {
        if (client != null)
            client.Close();
        // The reader and writer are not cleared, but client being null makes the next Send create
        // new ones.
        client = null;
    }

    void OnDestroy()
    {
        Close();
    }
}
