/*
 * Tests the vhsc death poster against an HttpListener on a free loopback port and reads log output
 * from the redirected console. A death must arrive as an authorized JSON POST, an empty or
 * malformed base URL must send nothing and log why, and a 500 answer must be logged as a warning.
 * Parallel runs are off for the assembly; with them, tests would swap Console's output and rewrite
 * config files under each other.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading.Tasks;
using BepInEx.Logging;
using UnityEngine;
using vhsc;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class VhscTests : IDisposable
{
    /// <summary>
    /// Collects all console output, which is where the stub log sources write.
    /// </summary>
    private readonly StringWriter _log = new StringWriter();
    private readonly HttpListener _listener = new HttpListener();
    private readonly string _url;

    public VhscTests()
    {
        Console.SetOut(_log);
        // Port 0 lets the OS pick a free port; it is read and released so HttpListener can claim
        // it by prefix.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        _url = $"http://127.0.0.1:{((IPEndPoint)probe.LocalEndpoint).Port}/";
        probe.Stop();
        _listener.Prefixes.Add(_url);
        _listener.Start();
    }

    public void Dispose()
    {
        _listener.Close();
    }

    [Fact]
    public async Task PlayerDeathIsPostedToTheApi()
    {
        Directory.CreateDirectory("BepInEx/config");
        // HardcorePath is left out, so the plug-in uses its default /hardmode, as asserted below.
        File.WriteAllText("BepInEx/config/vhsc.cfg", $"[API]\nBaseUrl = {_url}\nAuthToken = secret\n");
        new GameObject().AddComponent<Plugin>();
        new ZNet("Midgard", true).Awake();

        new Player(42, "Ragnar").OnDeath();

        // Bounded wait: a request that never comes fails after 10 s instead of hanging.
        var request = (await _listener.GetContextAsync().WaitAsync(TimeSpan.FromSeconds(10))).Request;
        Assert.Equal("POST /hardmode", $"{request.HttpMethod} {request.Url.AbsolutePath}");
        Assert.Equal("Bearer secret", request.Headers["Authorization"]);
        var body = JsonDocument.Parse(request.InputStream).RootElement;
        Assert.Equal("Ragnar", body.GetProperty("CharacterName").GetString());
        Assert.Equal("Midgard", body.GetProperty("WorldName").GetString());
    }

    [Theory]
    [InlineData("", "API BaseUrl is empty")]
    [InlineData("not a url", "Invalid API BaseUrl")]
    public void UnusableBaseUrlSendsNothing(string baseUrl, string logged)
    {
        var client = new HardcoreApiClient(baseUrl, "", "", new ManualLogSource("test"));

        // Must be the cached Task.CompletedTask instance itself, not just any finished task.
        Assert.Same(Task.CompletedTask, client.SendHardcoreDeathAsync(new HardcoreDeathPayload()));
        Assert.Contains(logged, _log.ToString());
    }

    [Fact]
    public async Task FailedAnswerIsLoggedNotThrown()
    {
        var client = new HardcoreApiClient(_url, "", "", new ManualLogSource("test"));
        var send = client.SendHardcoreDeathAsync(new HardcoreDeathPayload());

        var context = await _listener.GetContextAsync().WaitAsync(TimeSpan.FromSeconds(10));
        Assert.Equal("/hardmode", context.Request.Url.AbsolutePath);
        // Answering 500 completes the pending send, which must then finish without throwing.
        context.Response.StatusCode = 500;
        context.Response.Close();

        await send;
        Assert.Contains("[Warning: test] [vhsc] Hardcore API responded 500", _log.ToString());
    }
}
