// Test helper: a temporary data folder, an update server on a free loopback port, and the host's commands.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading.Tasks;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace JustOneDungeon.Tests
{
    public sealed class Play : IDisposable
    {
        public readonly string Data = Directory.CreateTempSubdirectory("jod").FullName;
        private readonly string served = Directory.CreateTempSubdirectory("jod-updates").FullName;
        private readonly HttpListener server = new HttpListener();

        public Play(string status = "0")
        {
            Serve("Version.txt", "1.0.3");
            Serve("CheckStatus.txt", status);
            int port;
            using (var probe = new TcpListener(IPAddress.Loopback, 0))
            {
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
            }
            server.Prefixes.Add($"http://127.0.0.1:{port}/");
            server.Start();
            Task.Run(Answer);
            MenuScenes.UpdateServer = $"http://127.0.0.1:{port}/";
            Engine.QuitRequested = false;
            // Each test is a play session of its own, as a new start of the Unity player: the scripts' static events start empty.
            foreach (var type in typeof(GameManager).Assembly.GetTypes())
                foreach (var e in type.GetEvents(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    type.GetField(e.Name, BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, null);
            UnityEngine.Random.InitState(7);
        }

        /// <summary>Walks from the start into the start chest, whose opening unlocks the options room (its gate, UnlockShop -2).</summary>
        public static readonly string[] StartChest = { "hold S", "wait 2.2", "release S", "hold A", "wait 4", "release A" };

        public void Serve(string file, string content) => File.WriteAllText(Path.Combine(served, file), content);
        public void StopServer() => server.Stop();
        public string Saved(string file) => File.Exists(Path.Combine(Data, file)) ? File.ReadAllText(Path.Combine(Data, file)) : null;
        public void Save(string file, string content) => File.WriteAllText(Path.Combine(Data, file), content);

        /// <summary>Starts the game as the host does, on this data folder.</summary>
        public string Start(params string[] commands)
        {
            return Capture(() =>
            {
                Program.Start(Data);
                foreach (var c in commands) Program.Run(c);
            });
        }

        /// <summary>Starts with a saved name and class and goes through the start screen into the Game scene.</summary>
        public string Game(params string[] commands)
        {
            if (Saved("NameData") == null) Save("NameData", "Hero");
            if (Saved("ClassData") == null) Save("ClassData", "Boomer12");
            return Start("wait 7.1", "click StartButton", "wait 1.6") + Do(commands);
        }

        /// <summary>Types commands as a player would and returns what the host printed.</summary>
        public string Do(params string[] commands) => Capture(() => { foreach (var c in commands) Program.Run(c); });

        private static string Capture(Action act)
        {
            var old = Console.Out;
            var text = new StringWriter();
            Console.SetOut(text);
            try { act(); }
            finally { Console.SetOut(old); }
            return text.ToString();
        }

        private async Task Answer()
        {
            while (server.IsListening)
            {
                HttpListenerContext context;
                try { context = await server.GetContextAsync(); }
                catch (Exception) { return; }
                var path = Path.Combine(served, context.Request.Url.AbsolutePath.TrimStart('/'));
                var body = File.Exists(path) ? File.ReadAllBytes(path) : Array.Empty<byte>();
                context.Response.StatusCode = File.Exists(path) ? 200 : 404;
                await context.Response.OutputStream.WriteAsync(body);
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            // The session ends as the Unity player quits: OnApplicationQuit ends what the scripts left running (the tutorial's wait).
            Application.Quit();
            Engine.Frame();
            if (server.IsListening) server.Stop();
            Directory.Delete(served, true);
            Directory.Delete(Data, true);
        }
    }
}
