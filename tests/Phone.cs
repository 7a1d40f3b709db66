// Test helpers: the shop's server stand-in on a loopback port, fresh for each test, and the app started on the
// console device as the example host starts it, driven by the device's own commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using GalsaNor;
using Microsoft.AspNetCore.Builder;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GalsaNor.Tests
{
    // A free loopback port for the server, which the app is pointed at before BLL is first used.
    static class Loopback
    {
        /// <summary>
        /// Reading Port runs the probe once, which also sets SHOP_API_URL; it must happen before
        /// the app reads that variable.
        /// </summary>
        public static readonly int Port = PointAppAtFreePort();

        static int PointAppAtFreePort()
        {
            // Port 0 lets the system pick a free port; stopping the probe frees it for the server.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Environment.SetEnvironmentVariable("SHOP_API_URL", $"http://127.0.0.1:{port}/Api/");
            return port;
        }
    }

    public sealed class Shop : IDisposable
    {
        readonly WebApplication server;

        public Shop()
        {
            server = ShopApi.ShopServer.Build(new[] { "--urls", $"http://127.0.0.1:{Loopback.Port}" });
            server.StartAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Blocks until the server is gone so the next test's server can bind the same port.
        /// </summary>
        public void Dispose() => server.DisposeAsync().AsTask().GetAwaiter().GetResult();
    }

    public sealed class RecordingToast : Plugin.Toast
    {
        public static readonly List<string> Shown = new List<string>();

        public void Show(string message)
        {
            lock (Shown)
                Shown.Add(message);
        }
    }

    public sealed class Phone : IDisposable
    {
        readonly ConsoleDevice device;

        public Phone(bool forgetLogin = true, TextWriter output = null)
        {
            // Touching Port forces the URL to be set before the app starts.
            _ = Loopback.Port;
            if (forgetLogin)
                File.Delete(Path.Combine(AppContext.BaseDirectory, "xamarin.essentials.preferences.json"));
            device = Forms.Init(output ?? TextWriter.Null);
            // Registered after Init, so every toast of this run is recorded; the list is static
            // and is cleared per phone.
            DependencyService.Register<Plugin.Toast, RecordingToast>();
            RecordingToast.Shown.Clear();
            Screen = device.Start(() => new App());
        }

        public string Screen { get; private set; }

        // A command the device carries out; the screen after it.
        public string Do(string command)
        {
            var answer = device.Do(command);
            // A refusal is a single line, while a screen always has several.
            if (!answer.Contains('\n'))
                throw new Xunit.Sdk.XunitException($"the device refused {command}: {answer}\n{Screen}");
            return Screen = answer;
        }

        // Commands one a line, as a script file gives them to the example host.
        public void Run(string script) => device.Run(new StringReader(script));

        static readonly Regex numbered = new Regex(@"^\s*\[(\d+)\] (.*)$");

        // The number of the first element that shows `what`, after the line that shows `after`.
        public int Number(string what, string after = null)
        {
            // SkipWhile keeps the line holding `after`, so an element on that same line still
            // counts.
            var lines = Screen.Split('\n').SkipWhile(l => after != null && !l.Contains(after));
            var line = lines.Select(l => numbered.Match(l)).FirstOrDefault(m => m.Success && m.Groups[2].Value.Contains(what))
                ?? throw new Xunit.Sdk.XunitException($"no [N] {what} on the screen:\n{Screen}");
            return int.Parse(line.Groups[1].Value);
        }

        public string Tap(string what, string after = null) => Do($"tap {Number(what, after)}");
        public string Type(string what, string text) => Do($"type {Number(what)} {text}");

        // Taps the nearest `[N] kind` (item, tap) above the first line that shows `text`.
        public string TapOver(string kind, string text)
        {
            string number = null;
            foreach (var line in Screen.Split('\n'))
            {
                var match = numbered.Match(line);
                // Each `kind` line replaces the candidate, so the one nearest above the text wins.
                if (match.Success && match.Groups[2].Value.StartsWith(kind))
                    number = match.Groups[1].Value;
                else if (number != null && line.Contains(text))
                    return Do("tap " + number);
            }
            throw new Xunit.Sdk.XunitException($"no {kind} over {text} on the screen:\n{Screen}");
        }

        public string Tab(string title)
            => Do("tab " + Regex.Match(Screen, @"\*?(\d+) " + Regex.Escape(title.Trim())).Groups[1].Value);

        public string LogIn(string email = "user@example.com", string password = "galsa123")
        {
            Tab("پروفایل من");
            int entry = Number("entry: ");
            Do($"type {entry} {email}");
            // The password entry is numbered right after the email entry.
            Do($"type {entry + 1} {password}");
            return Tap("ورود");
        }

        public static string LastToast => RecordingToast.Shown.LastOrDefault();

        public void Dispose() => device.Dispose();
    }
}
