/*
 * Checks the static helpers that no scene reaches: VideoInfo's video point, timer and withdrawal
 * cooldown, JsonOperation's readers and their defaults, Network's AES, MD5, time conversions and
 * reply routing, and AdInfo's setup. The static state these tests set is shared, which works only
 * because SceneTest.cs turns off parallel runs for the whole assembly. NetworkTests builds the
 * scene only to borrow the Global object's Network component for coroutines.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ET;
using UnityEngine;
using Xunit;

/// <summary>The public calls of src/ET that no scene drives.</summary>
public class VideoInfoTests
{
    [Fact]
    public void VideoPointsNameTheFourPlacesAndNoOther()
    {
        string[] points = { "qp_fulihongbao", "tili", "caishenhongbao", "qianbaotixian" };
        string[] names = { "气泡视频", "体力视频", "加速浇水收获视频", "提现视频" };
        for (int i = 0; i < 4; i++)
        {
            VideoInfo.SetVideoPoint(i);
            Assert.Equal(points[i], VideoInfo.video_point);
            Assert.Equal(names[i], VideoInfo.GetVideoPointByString());
        }
        // Index 4 has no point of its own, so video_point keeps index 3's value and only the name
        // falls back to 空位置.
        VideoInfo.SetVideoPoint(4);
        Assert.Equal("qianbaotixian", VideoInfo.video_point);
        Assert.Equal("空位置", VideoInfo.GetVideoPointByString());
    }

    [Fact]
    public void TimedVideoRecordsItsLength()
    {
        VideoInfo.SetTimerStart();
        Thread.Sleep(30);
        VideoInfo.SetTimerEnd();
        // time counts milliseconds, since the 30 ms sleep is its floor; video_time holds it
        // shifted left 12 bits, so 30 ms gives 30 << 12 = 122880.
        Assert.InRange(VideoInfo.time, 30, 5000);
        Assert.Equal(VideoInfo.time << 12, VideoInfo.video_time);
    }

    [Fact]
    public void WithdrawalWaitsOutItsCooldown()
    {
        // Right after a withdrawal the wait is 14 or 15, which allows for time passing between the
        // calls. Moving tx_previous_time back by more than TiXian_CD puts the withdrawal outside
        // the cooldown, so GetTiXianCD answers true and the wait is 0.
        VideoInfo.SetTiXianTime();
        Assert.False(VideoInfo.GetTiXianCD());
        Assert.InRange(VideoInfo.GetTiXianWaitTime(), 14, 15);
        VideoInfo.tx_previous_time -= VideoInfo.TiXian_CD + 1;
        Assert.True(VideoInfo.GetTiXianCD());
        Assert.Equal(0, VideoInfo.GetTiXianWaitTime());
    }

    [Fact]
    public void SetClearForgetsTheVideo()
    {
        VideoInfo.SetVideoPoint(1);
        VideoInfo.SetTimerStart();
        VideoInfo.SetClear();
        // video_time must be the long -1L and mCpm the string "-1" for the tuple to match.
        Assert.Equal(("", -1, "", -1L, "-1"), (VideoInfo.video_point, VideoInfo.videoPoint, VideoInfo.timer_start, VideoInfo.video_time, VideoInfo.mCpm));
    }
}

public class JsonOperationTests
{
    const string Reply = "{\"errcode\":0,\"errmsg\":\"\",\"param\":\"AB12\",\"data\":{\"id\":\"7\",\"user\":{\"nickname\":\"玩家7\"}}}";

    [Fact]
    public void ReadersFindTheirKeys()
    {
        Assert.Equal("0", JsonOperation.GetJsonData(Reply, "errcode"));
        Assert.Equal("5", JsonOperation.GetJsonData("{\"errocde\":5}", "errcode"));
        Assert.Equal("AB12", JsonOperation.GetStringByAes(Reply, "param"));
        Assert.Equal("7", JsonOperation.GetJsonDataForDataKey(Reply, "id"));
        Assert.Equal("7", JsonOperation.GetJsonDataForJwt(Reply, "id"));
        Assert.Equal("玩家7", JsonOperation.GetJsonDataForUser(Reply, "nickname"));
        Assert.Equal("玩家7", JsonOperation.GetJsonData(JsonOperation.GetJsonForUser(Reply), "nickname"));
        Assert.Equal("7", JsonOperation.GetJsonData(JsonOperation.GetJson(Reply, "data"), "id"));
        Assert.Equal("7", JsonOperation.GetJsonDataByKey(Reply, "data")["id"].ToString());
    }

    [Fact]
    public void MissingKeysAnswerTheirDefaults()
    {
        // Defaults differ by reader: "-1" for a missing top-level key, "" for a missing data key
        // or an empty reply, null for a missing object or for data without a user.
        Assert.Equal("-1", JsonOperation.GetJsonData(Reply, "code"));
        Assert.Equal("", JsonOperation.GetJsonDataForDataKey(Reply, "name"));
        Assert.Equal("", JsonOperation.GetJsonDataForDataKey("", "id"));
        Assert.Null(JsonOperation.GetJsonDataByKey(Reply, "info"));
        Assert.Null(JsonOperation.GetJsonForUser("{\"data\":{}}"));
    }

    [Fact]
    public void ArrayRowsKeepTheColumnsAsked()
    {
        var rows = JsonOperation.GetJsonDataForArray("{\"list\":[{\"$id\":\"1\",\"title\":\"a\"},{\"$id\":\"2\"}]}", "list", new[] { "$id", "title" });
        Assert.Equal(2, rows.Count);
        // The $ of $id is dropped from the row's key, and a row lacking a requested column leaves
        // that key out instead of holding a default.
        Assert.Equal(("1", "a"), (rows[0]["id"], rows[0]["title"]));
        Assert.Equal(new[] { "id" }, rows[1].Keys);
    }
}

public class NetworkTests : SceneTest
{
    [Fact]
    public void StringAesRoundTripsAndMd5IsHex()
    {
        string hex = Network.StringEncryptByAES("玩家 7&x=1");
        // Uppercase hex in whole 32-digit groups means whole 16-byte AES blocks. The MD5 of "abc"
        // is the standard test vector, in lowercase.
        Assert.Matches("^([0-9A-F]{32})+$", hex);
        Assert.Equal("玩家 7&x=1", Network.StringDecryptByAES(hex));
        Assert.Null(Network.StringDecryptByAES(""));
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Network.GetMd5("abc"));
    }

    [Fact]
    public void GetTimeReadsWhatConvertDateTimeIntWrites()
    {
        DateTime now = DateTime.Now;
        // ConvertDateTimeInt keeps whole seconds, so the time read back is up to just under a
        // second early; ConvertDateTimeLong counts milliseconds, and dividing by 1000 drops the
        // same fraction.
        TimeSpan lost = now - Network.GetTime(Network.ConvertDateTimeInt(now).ToString());
        Assert.InRange(lost.TotalSeconds, 0, 0.999);
        Assert.Equal(Network.ConvertDateTimeInt(now), Network.ConvertDateTimeLong(now) / 1000);
    }

    [Fact]
    public void GetAndGetChanelInfoSendTheReplyToTheEventNamed()
    {
        // Port 0 makes the system pick a free port, which is released at once so that HttpListener
        // can claim it.
        var socket = new TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)socket.LocalEndpoint).Port + "/";
        socket.Stop();
        using var listener = new HttpListener();
        listener.Prefixes.Add(url);
        listener.Start();
        string asked = null;
        // Answers exactly two requests, pong and then the JSON param, recording a GET's query or
        // any other request's body.
        Task.Run(() =>
        {
            for (int i = 0; i < 2; i++)
            {
                HttpListenerContext context = listener.GetContext();
                asked = context.Request.HttpMethod == "GET" ? context.Request.Url.Query : new System.IO.StreamReader(context.Request.InputStream).ReadToEnd();
                context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(i == 0 ? "pong" : "{\"param\":\"chan\"}"));
                context.Response.Close();
            }
        });
        object[] got = null;
        EventMsgMgr.RegisterEvent("TestReply", args => got = args);
        Network network = Scene.root.transform.Find("Global").GetComponent<Network>();

        network.StartCoroutine(Network.Get(url + "get", new StringBuilder("user_id=7"), "TestReply"));
        Host.Tick(Host.FrameSeconds);
        Assert.Equal("pong", got[0]);
        Assert.StartsWith("?user_id=7&timestamp=", asked);

        network.StartCoroutine(Network.GetChanelInfo(url + "chanel", "ch9", "TestReply"));
        Host.Tick(Host.FrameSeconds);
        Assert.Equal(("chan", "ch9"), (got[0], got[2]));
        // channel_id=ch9 has no leading ?, so it came from the body branch: GetChanelInfo sends
        // its field in a non-GET request.
        Assert.Equal("channel_id=ch9", asked);

        // With an empty channel the event is raised with "" inside StartCoroutine, before any
        // frame is ticked.
        got = null;
        network.StartCoroutine(Network.GetChanelInfo(url + "chanel", "", "TestReply"));
        Assert.Equal("", got[0]);
    }
}

public class AdInfoTests
{
    [Fact]
    public void InitAdKeepsTheIds()
    {
        Assert.True(AdInfo.InitAd("app", "jl", "cp", "xx", "bn", "kp", "cqp"));
        Assert.Equal(("app", "jl", "cp", "xx", "bn", "kp", "cqp"), (AdInfo.AppID, AdInfo.JL, AdInfo.CP, AdInfo.XX, AdInfo.BN, AdInfo.KP, AdInfo.CQP));
        Assert.True(AdInfo.isInit);
    }
}
