// Stand-in for RedLoader, the mod loader of Sons of the Forest, which no registry serves. Not RedLoader:
// only what RiseSpot uses (its log, its GameObject extensions, its folders, its config files), written
// from RiseSpot's calls, plus ModLoader, which does with a mod what RedLoader does.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using HarmonyLib;
using RedLoader.Preferences;
using RedLoader.Utils;
using SonsSdk;
using SonsSdk.Attributes;
using UnityEngine;

namespace RedLoader
{
    public static class RLog
    {
        public static void Msg(string message) => Console.WriteLine(message);
        public static void Error(string message) => Console.WriteLine("[ERROR] " + message);
    }

    // Does with a mod what RedLoader does: constructs it, patches it, fills its asset references, calls its hooks
    public static class ModLoader
    {
        private static readonly HashSet<Assembly> patched = new HashSet<Assembly>();
        private static SonsMod mod;

        public static void Load(Assembly assembly)
        {
            mod = (SonsMod)Activator.CreateInstance(assembly.GetTypes().Single(type => type.IsSubclassOf(typeof(SonsMod))));
            // RedLoader loads each mod once, but here every test calls Load again on the same
            // assembly; patching only the first time keeps one postfix per patched method, which
            // the loading test counts with Assert.Single.
            if (mod.HarmonyPatchAll && patched.Add(assembly))
            {
                new Harmony(assembly.GetName().Name).PatchAll(assembly);
            }
            foreach (Type bundle in assembly.GetTypes().Where(type => type.IsDefined(typeof(AssetBundleAttribute))))
            {
                foreach (PropertyInfo property in bundle.GetProperties())
                {
                    // The bundle's art is not in the repository: a blank placeholder named as the reference
                    if (property.GetCustomAttribute<AssetReferenceAttribute>() is AssetReferenceAttribute reference)
                    {
                        property.SetValue(null, new GameObject(reference.Name));
                    }
                }
            }
            mod.OnSdkInitialized();
        }

        public static void OnGameStarted()
        {
            mod.OnSonsSceneInitialized(ESonsScene.Game);
            mod.OnGameStart();
        }

        public static void OnUpdate() => mod.OnUpdateCallback?.Invoke();
    }

    public static class GameObjectExtensions
    {
        public static void SetParent(this GameObject go, Transform parent, bool worldPositionStays) => go.transform.SetParent(parent, worldPositionStays);

        public static GameObject SetName(this GameObject go, string name)
        {
            go.name = name;
            return go;
        }
    }

    public static class ConfigSystem
    {
        internal static readonly Dictionary<string, ConfigCategory> Categories = new Dictionary<string, ConfigCategory>();

        // A category kept in a file of the UserData folder
        public static ConfigCategory CreateFileCategory(string identifier, string displayName, string fileName)
        {
            return Categories[identifier] = new ConfigCategory(identifier, Path.Combine(LoaderEnvironment.UserDataDirectory, fileName));
        }
    }

    public class ConfigCategory
    {
        private readonly string identifier;
        private readonly string filePath;
        private readonly List<(string identifier, string displayName, Func<object> value)> entries = new List<(string, string, Func<object>)>();

        internal ConfigCategory(string identifier, string filePath)
        {
            this.identifier = identifier;
            this.filePath = filePath;
        }

        // The entry takes the value its file holds for it, else its default
        public ConfigEntry<T> CreateEntry<T>(string identifier, T defaultValue, string displayName, string description, bool isHidden, bool dontSave, ValueValidator validator, string oldIdentifier)
        {
            ConfigEntry<T> entry = new ConfigEntry<T> { Value = defaultValue };
            string stored = ReadFromFile(identifier);
            if (stored != null)
            {
                entry.Value = (T)Convert.ChangeType(stored, typeof(T), CultureInfo.InvariantCulture);
            }
            entries.Add((identifier, displayName, () => entry.Value));
            return entry;
        }

        // Writes the entries of every category kept in this category's file
        public void SaveToFile(bool printMessage)
        {
            StringBuilder text = new StringBuilder();
            foreach (ConfigCategory category in ConfigSystem.Categories.Values.Where(category => category.filePath == filePath && category.entries.Count > 0))
            {
                text.AppendLine($"[{category.identifier}]");
                foreach ((string key, string displayName, Func<object> value) in category.entries)
                {
                    text.AppendLine("# " + displayName);
                    text.AppendLine($"{key} = {(value() is bool flag ? flag ? "true" : "false" : Convert.ToString(value(), CultureInfo.InvariantCulture))}");
                }
                text.AppendLine();
            }
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));
            File.WriteAllText(filePath, text.ToString());
            if (printMessage)
            {
                RLog.Msg("Saved " + filePath);
            }
        }

        // "key = value" under "[identifier]"
        private string ReadFromFile(string key)
        {
            if (!File.Exists(filePath))
            {
                return null;
            }
            string section = null;
            foreach (string line in File.ReadAllLines(filePath).Select(line => line.Trim()))
            {
                if (line.StartsWith('['))
                {
                    section = line.Trim('[', ']');
                }
                else if (section == identifier && line.Split('=', 2) is [string name, string value] && name.Trim() == key)
                {
                    return value.Trim();
                }
            }
            return null;
        }
    }

    public class ConfigEntry<T>
    {
        public T Value { get; set; }
    }
}

namespace RedLoader.Preferences
{
    // The type of an entry's validator; RiseSpot gives none
    public abstract class ValueValidator
    {
    }
}

namespace RedLoader.Utils
{
    public static class LoaderEnvironment
    {
        // The stand-in's game folder is the folder of the running program
        public static string GameRootDirectory => AppContext.BaseDirectory;
        public static string ModsDirectory => Path.Combine(GameRootDirectory, "Mods");
        public static string UserDataDirectory => Path.Combine(GameRootDirectory, "UserData");
    }
}
