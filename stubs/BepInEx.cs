// Stand-in for BepInEx: the plug-in attribute, base class, config file and log source that the plug-ins call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using BepInEx.Configuration;
using BepInEx.Logging;

namespace BepInEx
{
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string guid, string name, string version)
        {
            GUID = guid;
        }

        public string GUID { get; }
    }

    public abstract class BaseUnityPlugin : UnityEngine.MonoBehaviour
    {
        protected BaseUnityPlugin()
        {
            var guid = GetType().GetCustomAttribute<BepInPlugin>().GUID;
            Logger = new ManualLogSource(guid);
            Config = new ConfigFile(Path.Combine("BepInEx", "config", guid + ".cfg"));
        }

        protected ManualLogSource Logger { get; }
        public ConfigFile Config { get; }
    }
}

namespace BepInEx.Configuration
{
    public class ConfigFile
    {
        private readonly Dictionary<(string, string), string> _values = new();

        public ConfigFile(string path)
        {
            var section = string.Empty;
            foreach (var line in File.Exists(path) ? File.ReadAllLines(path) : [])
            {
                var eq = line.IndexOf('=');
                if (line.Trim().StartsWith('['))
                {
                    section = line.Trim().Trim('[', ']');
                }
                else if (eq > 0 && !line.Trim().StartsWith('#'))
                {
                    _values[(section, line.Substring(0, eq).Trim())] = line.Substring(eq + 1).Trim();
                }
            }
        }

        /// <summary>
        /// This stub's Bind ignores the description, never writes the file and makes a new entry on
        /// each call; BepInEx saves the .cfg with defaults and returns the existing entry when a
        /// key is bound again.
        /// </summary>
        public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description)
        {
            var found = _values.TryGetValue((section, key), out var text);
            return new ConfigEntry<T> { Value = found ? (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture) : defaultValue };
        }
    }

    public class ConfigEntry<T>
    {
        public T Value { get; set; }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource(string sourceName)
    {
        public void LogDebug(object data) => Console.WriteLine($"[Debug: {sourceName}] {data}");
        public void LogInfo(object data) => Console.WriteLine($"[Info: {sourceName}] {data}");
        public void LogWarning(object data) => Console.WriteLine($"[Warning: {sourceName}] {data}");
        public void LogError(object data) => Console.WriteLine($"[Error: {sourceName}] {data}");
    }
}
