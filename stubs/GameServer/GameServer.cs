// Stand-in for the game's server: an HttpListener at the settings' "server" that keeps its users in
// memory. POST login makes a user; POST sendUserOff removes one; GET avatar.png serves a blank
// placeholder. It reads "param" as the game's Network.Post writes it (hex of AES-CBC with netK/netV,
// or with the keys of the hour, when the signature is checked too) and answers {"param": ...} the same way.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;

public sealed class GameServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly string server, netK, netV, msgKey;
    readonly Dictionary<string, string> users = new Dictionary<string, string>();
    int lastId;

    /// <param name="settingsPath">The game's AndroidUnity.json.</param>
    public GameServer(string settingsPath)
    {
        JsonElement settings = JsonDocument.Parse(File.ReadAllText(settingsPath)).RootElement;
        server = settings.GetProperty("server").GetString();
        netK = settings.GetProperty("netK").GetString();
        netV = settings.GetProperty("netV").GetString();
        msgKey = settings.GetProperty("msgKey").GetString();
        listener.Prefixes.Add(server);
    }

    public GameServer Start()
    {
        listener.Start();
        Task.Run(Serve);
        return this;
    }

    public void Dispose() => listener.Close();

    async Task Serve()
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = await listener.GetContextAsync();
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException)
            {
                return;
            }
            using HttpListenerResponse response = context.Response;
            response.KeepAlive = false;
            string api = context.Request.Url.AbsolutePath.Substring(new Uri(server).AbsolutePath.Length);
            if (api == "avatar.png")
            {
                using Stream avatar = typeof(GameServer).Assembly.GetManifestResourceStream("avatar.png");
                avatar.CopyTo(response.OutputStream);
                continue;
            }
            string form = new StreamReader(context.Request.InputStream).ReadToEnd();
            string reply = Answer(api, HttpUtility.ParseQueryString(form)["param"] ?? "");
            if (reply == null)
            {
                response.StatusCode = 404;
                continue;
            }
            response.OutputStream.Write(Encoding.UTF8.GetBytes(reply));
        }
    }

    string Answer(string api, string param)
    {
        int hour = DateTime.Now.Hour;
        string[] keys = { netK, netV };
        string request = Decrypt(param, keys);
        bool hourKeys = request == null;
        if (hourKeys)
        {
            keys = new[] { Md5(msgKey + hour), Md5(hour + msgKey).Substring(0, 16) };
            request = Decrypt(param, keys);
        }
        if (request == null)
        {
            return null;
        }
        var fields = new List<(string name, string value)>();
        foreach (string field in request.Split('&'))
        {
            string[] pair = field.Split('=', 2);
            fields.Add((pair[0], pair.Length > 1 ? pair[1] : ""));
        }
        string Field(string name) => fields.FirstOrDefault(f => f.name == name).value;
        object data;
        if (hourKeys && Field("signature") != Signature(fields))
        {
            data = new { errcode = 1, errmsg = "签名错误" };
        }
        else if (api == "login")
        {
            string id = (++lastId).ToString();
            users[id] = "玩家" + id;
            data = new
            {
                errcode = 0,
                errmsg = "",
                data = new { id, nickname = users[id], avatar = server + "avatar.png", videoInsertRate = "30", videoInsertTime = "1" },
            };
        }
        else if (api == "sendUserOff")
        {
            data = users.Remove(Field("user_id") ?? "")
                ? new { errcode = 0, errmsg = "" }
                : new { errcode = 1, errmsg = "用户不存在" };
        }
        else
        {
            return null;
        }
        byte[] reply = Crypt(Encoding.UTF8.GetBytes(JsonSerializer.Serialize(data)), keys, true);
        return JsonSerializer.Serialize(new { param = Convert.ToHexString(reply) });
    }

    /// <summary>The request in plain text, or null when these keys do not open it.</summary>
    static string Decrypt(string hex, string[] keys)
    {
        try
        {
            string request = Encoding.UTF8.GetString(Crypt(Convert.FromHexString(hex), keys, false));
            return request.Contains("timestamp=") ? request : null;
        }
        catch (Exception e) when (e is CryptographicException || e is FormatException)
        {
            return null;
        }
    }

    static byte[] Crypt(byte[] data, string[] keys, bool encrypt)
    {
        using Aes aes = Aes.Create();
        aes.Key = Encoding.UTF8.GetBytes(keys[0]);
        byte[] iv = Encoding.UTF8.GetBytes(keys[1]);
        return encrypt ? aes.EncryptCbc(data, iv) : aes.DecryptCbc(data, iv);
    }

    /// <summary>What the client signs: its fields but the signature and timestamp, values URL-encoded, and the message key.</summary>
    string Signature(List<(string name, string value)> fields) =>
        Md5(string.Join("&", fields.Where(f => f.name != "signature" && f.name != "timestamp")
            .Select(f => f.name + "=" + WebUtility.UrlEncode(f.value))) + ":" + msgKey);

    static string Md5(string text) => Convert.ToHexStringLower(MD5.HashData(Encoding.ASCII.GetBytes(text)));
}
