// Runs the app as a person does: the Host's own start (moustique.Host) as a child process with
// its own data folder, driven by the Device's typed commands.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

// Each app runs in its own process and folder, but the Device waits for idle by time: one at a time keeps that reliable.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace moustique.Tests
{
    public sealed class AppSession : IDisposable
    {
        const string EndMarker = "-- ready --";
        static readonly string HostDll = typeof(AppSession).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(a => a.Key == "HostDll").Value;

        readonly Process _process;
        readonly BlockingCollection<string> _lines = new BlockingCollection<string>();
        readonly StringBuilder _errors = new StringBuilder();
        readonly string _hostUri;
        bool _keepFolder, _disposed;

        AppSession(string hostUri, string dataFolder, string[] args)
        {
            _hostUri = hostUri;
            DataFolder = dataFolder;
            var start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            start.ArgumentList.Add(HostDll);
            foreach (var arg in args) start.ArgumentList.Add(arg);
            start.Environment["MOUSTIQUE_DATA"] = dataFolder;
            // With no server given, a closed loopback port: the app meets a server that is down.
            start.Environment["MSTQ_HOST_URI"] = hostUri ?? "http://127.0.0.1:9/";
            _process = Process.Start(start);
            _process.OutputDataReceived += (s, e) => { if (e.Data == null) _lines.CompleteAdding(); else _lines.Add(e.Data); };
            _process.ErrorDataReceived += (s, e) => { lock (_errors) _errors.AppendLine(e.Data); };
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
            Screen = ReadScreen();
        }

        public string DataFolder { get; }

        /// <summary>The last screen the app printed.</summary>
        public string Screen { get; private set; }

        /// <summary>Starts the Host on a new data folder; hostUri is the server's URL (null: none).</summary>
        public static AppSession Start(string hostUri = null, params string[] args)
            => new AppSession(hostUri, Directory.CreateTempSubdirectory("moustique-").FullName, args);

        /// <summary>Starts the Host on a new data folder and walks it to the home page: accepts the terms and
        /// steps through the tutorial.</summary>
        public static AppSession StartAtHome(string hostUri = null)
        {
            var app = Start(hostUri);
            app.Send("tap " + Resources.Msg_IsEulaArrowed);
            app.Send("tap " + Resources.Msg_Allow);
            for (var page = 2; page < 5; page++) app.Send("tap " + Resources.Msg_Next);
            app.Send("tap " + Resources.Msg_StartApp);
            return app;
        }

        /// <summary>From a page with the Login button: logs in; returns the screen after it.</summary>
        public string Login(string account, string password)
        {
            Send("tap " + Resources.Msg_Login);
            Send("type 1 " + account);
            Send("type 2 " + password);
            return Send("tap " + Resources.Msg_Login);
        }

        /// <summary>Quits this app and starts it again on the same data folder.</summary>
        public AppSession Restart(params string[] args)
        {
            _keepFolder = true;
            Dispose();
            return new AppSession(_hostUri, DataFolder, args);
        }

        /// <summary>Types one command and returns the screen printed after it.</summary>
        public string Send(string command)
        {
            _process.StandardInput.WriteLine(command);
            return Screen = ReadScreen();
        }

        string ReadScreen()
        {
            var screen = new StringBuilder();
            while (_lines.TryTake(out var line, TimeSpan.FromSeconds(60)))
            {
                if (line == EndMarker) return screen.ToString();
                screen.AppendLine(line);
            }
            if (_lines.IsCompleted) return screen.ToString();
            lock (_errors) throw new TimeoutException("The app printed no screen in time:\n" + screen + "\n" + _errors);
        }

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            if (!_process.HasExited)
            {
                try { _process.StandardInput.WriteLine("quit"); } catch (IOException) { }
                if (!_process.WaitForExit(10000)) _process.Kill(true);
            }
            _process.Dispose();
            if (!_keepFolder) Directory.Delete(DataFolder, true);
        }
    }
}
