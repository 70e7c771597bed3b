using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>A new run of the program: an empty scene, a restarted clock, the game's statics as at start, and saved data in a file.</summary>
    public static class Fresh
    {
        /// <summary>
        /// Every non-constant static field of the game assembly, mapped to the value it held when
        /// first seen; null until the first Start.
        /// </summary>
        static Dictionary<FieldInfo, object> statics;

        public static string Start(string prefs = null)
        {
            // With no path given, a new temp file with a GUID name is used, so the run begins
            // without saved data; Restart passes the old path to keep it.
            prefs = prefs ?? Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
            Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
            EngineLoop.Reset();
            RestoreStatics();
            // A fixed seed makes the random draws repeat from run to run.
            UnityEngine.Random.seed = 7;
            return prefs;
        }

        static void RestoreStatics()
        {
            // The first call only records values. It forces each type's static constructor to run
            // so the recorded values are the initial ones, skips open generic types, whose statics
            // exist only per closed type, and leaves every field as it is.
            if (statics == null)
            {
                statics = new Dictionary<FieldInfo, object>();
                foreach (Type type in typeof(GameManager).Assembly.GetTypes())
                {
                    if (type.ContainsGenericParameters) continue;
                    RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                        if (!f.IsLiteral) statics[f] = f.GetValue(null);
                }
                return;
            }
            // Later calls put each field back to its recorded object. Lists other than arrays and
            // dictionaries are emptied in place, so a collection comes back empty even if it held
            // items at startup. Arrays are restored as clones so writes during a test never reach
            // the record. Readonly fields aren't reassigned, only emptied when they are
            // collections, and any other object comes back as the same instance with whatever
            // state it has.
            foreach (var (field, value) in statics)
            {
                if (value is IList list && !(value is Array)) list.Clear();
                else if (value is IDictionary map) map.Clear();
                if (!field.IsInitOnly) field.SetValue(null, value is Array array ? array.Clone() : value);
            }
        }
    }

    /// <summary>The game started as the README says: the host's scene and its commands, with the log kept.</summary>
    public sealed class Run
    {
        public readonly Scene Scene;
        public readonly Session Session;
        public readonly string Prefs;
        public readonly List<string> Log = new List<string>();
        readonly StringWriter output = new StringWriter();

        public Run(string prefs = null, string language = "English")
        {
            Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", language);
            Prefs = Fresh.Start(prefs);
            // The delegate is assigned, not added to, so only the newest run's log collects
            // messages.
            Application.logMessageReceived = (text, trace, type) => Log.Add(text);
            Scene = Scene.Build();
            Session = new Session(Scene, output);
        }

        /// <summary>The program started again on the same saved data.</summary>
        public Run Restart(string language = "English") { return new Run(Prefs, language); }

        public string Do(params string[] commands)
        {
            foreach (string c in commands) Session.Execute(c);
            // Output accumulates across calls, so this returns everything printed since the run
            // began, not just what these commands printed.
            return output.ToString();
        }

        public string Screen { get { return Session.Show(); } }

        public T Get<T>() where T : Component { return Scene.Get<T>(); }
    }

    /// <summary>The score server stand-in on a loopback port, with the game's proxy setting pointed at it.</summary>
    public sealed class Server : IDisposable
    {
        readonly Microsoft.AspNetCore.Builder.WebApplication app;

        readonly string url;

        public Server()
        {
            int port = FreePort();
            url = "http://127.0.0.1:" + port + "/planesbattle.php";
            app = GameServer.ScoreServer.Start("http://127.0.0.1:" + port);
            // HttpClient instances the game builds afterwards use this default proxy, so their
            // plain http requests reach the local server whatever host they name.
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);
        }

        /// <summary>Another player's submission, as their game would send it.</summary>
        public string Post(params string[] fields)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            // Fields come as name, value pairs. A repeated name keeps its last value, and an odd
            // count throws on the missing value.
            for (int i = 0; i < fields.Length; i += 2) form[fields[i]] = fields[i + 1];
            // The proxy is turned off because this request goes straight to the server's own url.
            using (HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }))
                return client.PostAsync(url, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
        }

        /// <summary>Points the game at a loopback port where nothing answers.</summary>
        public static void Stopped() { HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + FreePort()); }

        /// <summary>
        /// Binding to port 0 lets the system pick a free loopback port, which is read back and
        /// released before the caller uses it.
        /// </summary>
        static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            // After stopping, the proxy is moved to another dead port, so later requests fail
            // instead of reaching this one.
            app.StopAsync().GetAwaiter().GetResult();
            Stopped();
        }
    }
}
