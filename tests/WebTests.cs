using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using UnityEngine;
using Xunit;

/// <summary> The web calls, against the web stand-in started here on a free port. </summary>
public class WebTests : SceneTest
{
    private readonly string _www = Directory.CreateTempSubdirectory().FullName;
    private readonly HttpListener _server;

    public WebTests()
    {
        int port = FreePort();
        _server = WebServer.Start(_www, port);
        Environment.SetEnvironmentVariable("WEB_BASE_URL", "http://127.0.0.1:" + port);
    }

    public override void Dispose()
    {
        base.Dispose();
        _server.Close();
        Environment.SetEnvironmentVariable("WEB_BASE_URL", null);
    }

    /// <summary>
    /// Port 0 lets the system pick a free port. The listener is stopped at once so that the port is
    /// left open for the caller.
    /// </summary>
    private static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    private List<Dictionary<string, string>> Sheet(string scriptId)
    {
        return JsonSerializer.Deserialize<List<Dictionary<string, string>>>(File.ReadAllText(Path.Combine(_www, "sheets", scriptId + ".json")));
    }

    /// <summary>
    /// Either callback fills answer with a complete or failed prefix. RunUntil gives up after 250
    /// frames, which leaves answer null.
    /// </summary>
    private static string Student(string id, string name)
    {
        string answer = null;
        WebAPI.Get().AddOrUpdateStudentData(id, name, "臺北市", "中正國小", "3", "12", "王大明", "0912345678", "ming@example.tw", "0",
            body => answer = "complete " + body, error => answer = "failed " + error);
        RunUntil(() => answer != null);
        return answer;
    }

    [Fact]
    public void SignUpDataIsAddedThenUpdatedByIdInEachSheet()
    {
        Assert.Equal("complete {\"result\":\"success\"}", Student("A123456789", "王小明"));
        // The same ID again updates the one row. A name with &, = and % must arrive as a single
        // query value.
        Assert.Equal("complete {\"result\":\"success\"}", Student("A123456789", "Ming & Co = 100%"));
        Dictionary<string, string> row = Assert.Single(Sheet("STUDENT_SCRIPT_ID"));
        Assert.Equal(("Ming & Co = 100%", "臺北市", "ming@example.tw"), (row["name"], row["city"], row["email"]));

        string answer = null;
        WebAPI.Get().AddOrUpdateSocietyData("B200000000", "陳大文", "0223456789", "wen@example.tw", "120", body => answer = body, error => answer = error);
        RunUntil(() => answer != null);
        Assert.Equal("{\"result\":\"success\"}", answer);
        // Society data goes to its own sheet file.
        Assert.Equal("陳大文", Assert.Single(Sheet("SOCIETY_SCRIPT_ID"))["name"]);
    }

    [Fact]
    public void ErrorResultHttpErrorAndNoServerCallTheFailedCallback()
    {
        Assert.Equal("failed {\"result\":\"error\"}", Student(null, "王小明"));

        Directory.CreateDirectory(Path.Combine(_www, "sheets"));
        File.WriteAllText(Path.Combine(_www, "sheets", "STUDENT_SCRIPT_ID.json"), "not a sheet");
        Assert.Equal("failed HTTP/1.1 500 Internal Server Error", Student("A123456789", "王小明"));

        // A freshly freed port has nothing listening, so the connection is refused.
        Environment.SetEnvironmentVariable("WEB_BASE_URL", "http://127.0.0.1:" + FreePort());
        Assert.StartsWith("failed Connection refused", Student("A123456789", "王小明"));
    }

    [Fact]
    public void ImagesAreDownloadedCachedAndReleased()
    {
        Directory.CreateDirectory(Path.Combine(_www, "images"));
        File.WriteAllBytes(Path.Combine(_www, "images", "apple.png"), Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR4nGNgYGD4DwABBAEAwS2OUAAAAABJRU5ErkJggg=="));
        string apple = "https://images.example.tw/images/apple.png";
        string missing = "https://images.example.tw/images/missing.png";
        ImageLoader loader = ImageLoader.Get();
        List<string> completed = new List<string>();
        List<string> failed = new List<string>();
        loader.OnDownloadImageUnitCompleteEvent += completed.Add;
        loader.OnDownloadImageUnitFailedEvent += failed.Add;

        // The first tries return null and start the downloads. The missing file is then reported
        // through the failed event.
        Assert.Null(loader.TryGetImageTexture(apple));
        Assert.Null(loader.TryGetImageTexture(missing));
        RunUntil(() => completed.Count > 0);
        Assert.Equal(new[] { apple }, completed);
        Assert.Equal(new[] { missing }, failed);
        Assert.NotNull(loader.TryGetImageTexture(apple));
        // Only the successful download is cached, so the missing image still gives null.
        Assert.Null(loader.TryGetImageTexture(missing));

        loader.ReleaseAllTexture();
        // Releasing clears the cache, so the texture is gone.
        Assert.Null(loader.TryGetImageTexture(apple));
    }

    [Fact]
    public void CityAndZipCodeListsAreSavedInsideThePersistentFolder()
    {
        string zipcode = Path.Combine(_www, "tw", "zipcode");
        Directory.CreateDirectory(zipcode);
        // The second city's name tries to leave the persistent folder through "..", and its
        // zip-code file must not land outside.
        string cities = "[{\"name\":\"Taipei\",\"zipcodes_endpoint\":\"https://demeter.5fpro.com/tw/zipcode/taipei.json\"},"
            + "{\"name\":\"../Escape\",\"zipcodes_endpoint\":\"https://demeter.5fpro.com/tw/zipcode/taipei.json\"}]";
        File.WriteAllText(Path.Combine(zipcode, "cities.json"), cities);
        File.WriteAllText(Path.Combine(zipcode, "taipei.json"), "[{\"zipcode\":\"100\"}]");
        string folder = Application.persistentDataPath;

        Play("add Test_GrabJsonDatas");
        RunUntil(() => File.Exists(Path.Combine(folder, "Taipei.json")));
        // The extra 0.2 seconds let the other city's request run before the check that nothing
        // escaped.
        Engine.Run(0.2f);
        Assert.Equal(cities, File.ReadAllText(Path.Combine(folder, "Taiwan_Cities.json")));
        Assert.Equal("[{\"zipcode\":\"100\"}]", File.ReadAllText(Path.Combine(folder, "Taipei.json")));
        Assert.False(File.Exists(Path.Combine(folder, "..", "Escape.json")));
    }
}
