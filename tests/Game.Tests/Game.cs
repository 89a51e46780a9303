// Runs the scenes that Play builds, frame by frame, against the web service stand-in started on a
// free loopback port and reached through the proxy setting, as the README's start does.
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game : IDisposable
{
    readonly WebApplication server;
    readonly WebProxy proxy;

    public Game(string version = "1", bool serverUp = true, bool demo = false)
    {
        server = QuizServer.Create(new[] { "--urls", "http://127.0.0.1:0", "--GameVersion", version });
        Task.Run(() => server.StartAsync()).Wait();
        proxy = new WebProxy(server.Urls.First());
        if (!serverUp) Dispose();
        HttpClient.DefaultProxy = WebRequest.DefaultWebProxy = proxy;
        Start(demo);
    }

    // Cuts the game off from the web service, as a network that went down, or joins it again.
    public void Network(bool up) => HttpClient.DefaultProxy = WebRequest.DefaultWebProxy = up ? proxy : new WebProxy("http://127.0.0.1:1");

    // Standard error, where the player logs a script's exception, while the action runs.
    public static string Log(Action action)
    {
        var log = new System.IO.StringWriter();
        var stderr = Console.Error;
        Console.SetError(log);
        try { action(); }
        finally { Console.SetError(stderr); }
        return log.ToString();
    }

    public static Clothes_ Manager => Player.Find("Manager").GetComponent<Clothes_>();

    // Starts the game again, against the same web service.
    public static void Start(bool demo = false)
    {
        if (demo) DemoScene.Build(); else MainScene.Build();
        Frames(1);
        Wait(() => !Active("Canvas/Loading"));
    }

    public static GameObject Find(string path) => Player.Find(path);
    public static T Get<T>(string path) => Player.Find(path).GetComponent<T>();
    public static string Shown => Player.Show();

    // What the screen shows of one panel of the canvas: its line and those indented below it.
    public static string Panel(string name) =>
        string.Join("\n", Shown.Split('\n').SkipWhile(l => l != "  " + name && !l.StartsWith("  " + name + " ")).TakeWhile((l, i) => i == 0 || l.StartsWith("   ")));

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Player.Step(1 / 60f);
    }

    // A command, as typed, then frames until the condition holds.
    public static void Do(string command, Func<bool> until = null)
    {
        Player.Execute(command);
        Frames(1);
        Wait(until ?? (() => true));
    }

    public static void Wait(Func<bool> until)
    {
        var clock = Stopwatch.StartNew();
        while (!until())
        {
            Assert.True(clock.Elapsed.TotalSeconds < 10, "timed out\n" + Shown);
            Thread.Sleep(2);
            Frames(1);
        }
    }

    public static bool Active(string path)
    {
        try { return Player.Find(path) != null; }
        catch (ArgumentException) { return false; }
    }

    // Logs in with the button and waits until the downloads are done.
    public static void Login(string enrolment, string shown = "Menu/Play")
    {
        Do("type InputField " + enrolment);
        Do("click Login/Enter", () => Active(shown) && !Active("Canvas/Loading"));
    }

    // Outside the game's SynchronizationContext, which runs only while frames do.
    public void Dispose() => Task.Run(() => server.StopAsync()).Wait();
}
