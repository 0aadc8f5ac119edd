// Stand-in for SonsSdk, RedLoader's kit for Sons of the Forest mods, which no registry serves. Not SonsSdk:
// only what RiseSpot uses, written from RiseSpot's calls. Sounds and item art are not in the repository:
// the bank's path is kept, and each item gets a blank placeholder prefab.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SonsSdk
{
    public enum ESonsScene
    {
        Title,
        Loading,
        Game
    }

    public abstract class SonsMod
    {
        public bool HarmonyPatchAll { get; set; }
        public Action OnUpdateCallback { get; set; }

        protected internal virtual void OnSdkInitialized()
        {
        }

        protected internal virtual void OnSonsSceneInitialized(ESonsScene sonsScene)
        {
        }

        protected internal virtual void OnGameStart()
        {
        }
    }

    public static class SoundTools
    {
        public static readonly List<string> Banks = new List<string>();
        public static readonly Dictionary<string, string> Sounds = new Dictionary<string, string>();

        public static void LoadBank(string path) => Banks.Add(path);

        public static void RegisterSound(string name, string path, bool loop) => Sounds[name] = path;
    }

    public static class ItemTools
    {
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static GameObject GetPickupPrefab(int itemId) => Prefab("Pickup" + itemId);

        public static GameObject GetHeldPrefab(int itemId) => Prefab("Held" + itemId);

        public static (Sprite, Sprite) GetIcon(int itemId) => (new Sprite { name = "Icon" + itemId }, new Sprite { name = "OutlineIcon" + itemId });

        private static GameObject Prefab(string name) => prefabs.TryGetValue(name, out GameObject prefab) ? prefab : prefabs[name] = new GameObject(name);
    }
}

namespace SonsSdk.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class AssetBundleAttribute(string name) : Attribute
    {
        public string Name => name;
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class AssetReferenceAttribute(string name) : Attribute
    {
        public string Name => name;
    }
}
