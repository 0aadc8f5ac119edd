/*
 * Builds the mod's settings: Init creates three categories that all write to RiseSpot.cfg, adds
 * two boolean toggles to the opening-scene category and two to the crash-scene category, then
 * saves those two categories. Other code reads the toggles through the static properties, so Init
 * has to run before any of them is read.
 */
using RedLoader;

namespace RiseSpot
{
    class Config
    {
        public static class ConfigClass
        {
            public static ConfigCategory RiseSpot
            { get; private set; }
            public static ConfigCategory OpeningScene
            { get; private set; }
            public static ConfigCategory CrashScene
            { get; private set; }
            public static ConfigEntry<int> spawnNUM
            { get; private set; }
            public static ConfigEntry<bool> enableMoreChoppers
            { get; private set; }
            public static ConfigEntry<bool> enableSoldierKelvin
            { get; private set; }
            public static ConfigEntry<bool> enableFireEffects
            { get; private set; }
            public static ConfigEntry<bool> enableLootSpawn
            { get; private set; }

            public static void Init()
            {
                // Each category has to exist before CreateEntry is called on it, which is why the
                // categories are created first.
                RiseSpot  = ConfigSystem.CreateFileCategory("risespot", "RiseSpot", "RiseSpot.cfg");
                OpeningScene = ConfigSystem.CreateFileCategory("openingscene", "OpeningScene", "RiseSpot.cfg");
                CrashScene = ConfigSystem.CreateFileCategory("crashscene", "CrashScene", "RiseSpot.cfg");

                enableMoreChoppers = OpeningScene.CreateEntry("enableMoreChoppers", true, "DEPLOY ADDITIONAL HELICOPTERS", null, false, false, null, null);
                enableSoldierKelvin = OpeningScene.CreateEntry("enableSoldierKelvin", true, "ENABLE TACTICOOL KELVIN (WITH BALACLAVA & SUNGLASSES)", null, false, false, null, null);

                enableFireEffects = CrashScene.CreateEntry("enableFireEffects", false, "[SOON] ENABLE FIRE EFFECTS", null, false, false, null, null);
                enableLootSpawn = CrashScene.CreateEntry("enableLootSpawn", false, "[SOON] ENABLE LOOT SPAWN AROUND PLAYER", null, false, false, null, null);

                // Only the two categories that hold entries are saved here; the RiseSpot category
                // has no entries.
                OpeningScene.SaveToFile(true);
                CrashScene.SaveToFile(true);
            }
        }
    }
}
