/*
 * Entry point of the mod. The constructor turns on Harmony patching and hooks Update to the
 * per-frame callback. SDK initialization loads the settings and a sound bank from the mods
 * directory, and game start places one pickup. While Utility._startSearch is set, Update polls
 * each frame for a cloned object named by Utility._goName. Once that object appears, it clears the
 * flag and calls Utility.ChangeCrashSpawn.
 */
using UnityEngine;
using System.IO;
using SonsSdk.Attributes;

using SonsSdk;
using RedLoader;
using RedLoader.Preferences;
using RedLoader.Utils;

namespace RiseSpot
{
    public class Mod : SonsMod
    {
        public static int num;

        public Mod()
        {
            HarmonyPatchAll = true;

            OnUpdateCallback = Update;
        }
        protected override void OnSdkInitialized()
        {
            Config.ConfigClass.Init();
            loadBank("RiseSpot/Alpha/LapTop/master.bank");
        }
        protected override void OnSonsSceneInitialized(ESonsScene sonsScene)
        {
        }
        protected override void OnGameStart()
        {
            RiseAdd.spawnpickup(412, 378.3884f, 444.7205f, -663.9755f, 270f, 0f, 0f); // Spawn GPS tracker
        }
        // Search for crashScene and run functions once it's assigned
        public static void Update()
        {
            if (Utility._startSearch == true)
            {
                // Instantiated objects get a "(Clone)" suffix, so a _goName of X matches an object
                // named "X(Clone)"; this Find runs again on every frame until it succeeds.
                Utility.crashScene = GameObject.Find((Utility._goName) + "(Clone)");
                if (Utility.crashScene != null)
                {
                    RLog.Msg("GO found! " + Utility._goName);
                    // Clearing the flag before calling ChangeCrashSpawn means one successful
                    // search leads to exactly one call.
                    Utility._startSearch = false;
                    Utility.ChangeCrashSpawn();
                }
            }
        }
        private static void loadSound(string soundName, string path)
        {
            string modsDirectory = LoaderEnvironment.ModsDirectory;
            path = Path.Combine(modsDirectory, path ?? "");
            SonsSdk.SoundTools.RegisterSound(soundName, path, false);
            RLog.Msg("Sound loaded: " + soundName);
        }
        private static void loadBank(string path)
        {
            string modsDirectory = LoaderEnvironment.ModsDirectory;
            // A null path combines to the mods directory itself.
            path = Path.Combine(modsDirectory, path ?? "");
            SonsSdk.SoundTools.LoadBank(path);
        }

        // ASSET BUNDLES
        [AssetBundle("newcrashfx")]
        public static class customStuff
        {
            [AssetReference("NewCrashFX")]
            public static GameObject newcrashfxPrefab
            { get; set; }
        }
    }
}
