// The platform services that MainActivity's project gives the shared code through DependencyService,
// kept under the data folder (MOUSTIQUE_DATA).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SQLite;
using Xamarin.Forms;

namespace moustique.Host
{
    static class PlatformServices
    {
        /// <summary>
        /// Called once at startup with a data folder that must already exist. RegisterSingleton
        /// makes every DependencyService.Get return these same instances. Program reads and writes
        /// SettingsProperties.DeviceToken right after this call.
        /// </summary>
        public static void Register(string data)
        {
            DependencyService.RegisterSingleton<ISettings>(new FileSettings(Path.Combine(data, "settings.json")));
            DependencyService.RegisterSingleton<ISQLite>(new SQLiteFile(Path.Combine(data, "moustique.db3")));
            var locale = new EnglishLocale();
            // The culture is switched before it is registered, so en-US is in force before App is
            // created.
            locale.SetLocale();
            DependencyService.RegisterSingleton<ILocaleLanguageService>(locale);
            DependencyService.RegisterSingleton<IAssemblyService>(new AssemblyService());
            DependencyService.RegisterSingleton<INetworkStatusService>(new NetworkStatus());
            DependencyService.RegisterSingleton<IPlatformInfo>(new PlatformInfo());
        }
    }

    /// <summary>Settings kept as JSON in one file, written on every change.</summary>
    class FileSettings : ISettings
    {
        readonly string _path;
        /// <summary>
        /// Holds the whole file in memory. Each value stays a JToken and is converted to the
        /// caller's type only on read. Every member locks this dictionary.
        /// </summary>
        readonly Dictionary<string, JToken> _values;

        public FileSettings(string path)
        {
            _path = path;
            // A missing file starts an empty store; no file is written until the first change.
            _values = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(path)) : new Dictionary<string, JToken>();
        }

        public T GetValueOrDefault<T>(string key, T defaultValue = default(T))
        {
            // A missing key gives defaultValue; a stored token that cannot convert to T makes
            // ToObject throw.
            lock (_values) return _values.TryGetValue(key, out var value) ? value.ToObject<T>() : defaultValue;
        }

        public bool AddOrUpdateValue<T>(string key, T value)
        {
            lock (_values)
            {
                // Null is kept as a JSON null, so the key stays present and Contains returns true
                // for it.
                _values[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
                // The file is rewritten inside the lock, so two writers cannot interleave their
                // saves. The method returns true whenever no exception escaped.
                Save();
            }
            return true;
        }

        public void Remove(string key)
        {
            // The file is rewritten only when the key was actually present.
            lock (_values) if (_values.Remove(key)) Save();
        }

        public void Clear()
        {
            lock (_values)
            {
                _values.Clear();
                Save();
            }
        }

        public bool Contains(string key)
        {
            lock (_values) return _values.ContainsKey(key);
        }

        void Save() => File.WriteAllText(_path, JsonConvert.SerializeObject(_values, Formatting.Indented));
    }

    class SQLiteFile : ISQLite
    {
        readonly string _path;

        public SQLiteFile(string path) => _path = path;

        /// <summary>
        /// Each call opens a new connection to the same file, and the caller is left to close it.
        /// </summary>
        public SQLiteConnection GetConnection() => new SQLiteConnection(_path);
    }

    /// <summary>The phone is set to English (US).</summary>
    class EnglishLocale : ILocaleLanguageService
    {
        static readonly CultureInfo English = new CultureInfo("en-US");

        public CultureInfo GetCurrentCultureInfo() => English;

        public void SetLocale()
        {
            // Setting the defaults covers threads started later; the next line covers the thread
            // running now.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = English;
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = English;
        }
    }

    /// <summary>Package name and version of the app's assembly.</summary>
    class AssemblyService : IAssemblyService
    {
        static readonly AssemblyName App = typeof(App).Assembly.GetName();

        public string GetPackageName() => App.Name;

        public string GetVersionName() => App.Version.ToString(3);

        /// <summary>
        /// For version 1.2.3 the name is "1.2.3" and the code is 1*10000 + 2*100 + 3 = 10203. Codes
        /// rise with the version only while Minor and Build stay below 100.
        /// </summary>
        public int GetVersionCode() => App.Version.Major * 10000 + App.Version.Minor * 100 + App.Version.Build;
    }

    /// <summary>The phone is online; whether the server answers is the app's own concern.</summary>
    class NetworkStatus : INetworkStatusService
    {
        public bool IsNetworkStatusAvailable() => true;
    }

    class PlatformInfo : IPlatformInfo
    {
        public string OSVersion => Environment.OSVersion.VersionString;
    }
}
