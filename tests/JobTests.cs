// One test a job of ../shared/JOBS.md, through RiseSpot as ModLoader joins it to the stand-in game, then the
// error paths they rest on. The mod keeps static state: the tests of this one class run one after another.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using HarmonyLib;
using RedLoader;
using RedLoader.Utils;
using RiseSpot;
using Sons;
using Sons.Cutscenes;
using Sons.Environment;
using SonsSdk;
using TheForest;
using TheForest.Utils;
using TheForest.World;
using UnityEngine;
using Xunit;

public class JobTests
{
    /// <summary>
    /// Mirrors the path NewGame builds below the OpeningCutscene root, with that root's name in
    /// front, because GameObject.Find starts from a scene root.
    /// </summary>
    private const string IntroChopper = "OpeningCutscene/RootObject/introCrash_ANIM_helicopters_extended/masterRotate/radiusOffset/largeSpinOffset/pathOffset/Chopper/rotateOffset/chopper_CST1/moveOffset/";
    private const string IntroHeli = IntroChopper + "HelicopterAActorPosition/HelicopterA/";
    private const string IntroKelvin = IntroChopper + "Tacti2ActorPosition/RobbyCutScene/TacticalSoldier/GEO/";
    /// <summary>
    /// Ends at the actor position and not at HelicopterB, so the tests append the names of the
    /// mod's extra choppers to it.
    /// </summary>
    private const string HelicopterB = "OpeningCutscene/RootObject/introCrash_ANIM_helicopters_extended/masterRotate/radiusOffset/Chopper1/Chopper2ShakeSetup/imp_camera1_ShakeControl/imp_camera1_Shake/helicopterBActorPosition/";
    /// <summary>
    /// Play writes this file before each load, and the settings test reads back what the mod saved
    /// there.
    /// </summary>
    private static readonly string Settings = Path.Combine(LoaderEnvironment.UserDataDirectory, "RiseSpot.cfg");

    /// <summary>
    /// Everything RLog and the HUD print goes through Console, so swapping Console.Out captures the
    /// whole log of a run. The finally block restores the real console even when run throws; the
    /// exception then propagates, and no log is returned.
    /// </summary>
    private static string Logged(Action run)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        try
        {
            run();
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    // Loads RiseSpot as RedLoader does, with these settings in RiseSpot.cfg, and plays a new game to the wake-up; returns the log
    private static string Play(int crashIndex = 0, bool multiplayer = false, string settings = "") => Logged(() =>
    {
        // UserData does not exist before the first run, and File.WriteAllText does not create
        // folders.
        Directory.CreateDirectory(LoaderEnvironment.UserDataDirectory);
        // The empty default gives a file with no sections, so ReadFromFile matches nothing and
        // every entry keeps its default value.
        File.WriteAllText(Settings, settings);
        // A fresh mod instance is created on each call, but ModLoader's patched set applies
        // Harmony to the assembly only once, however many tests load it.
        ModLoader.Load(typeof(Mod).Assembly);
        // Build clears SceneRoots first, so each test sees only the objects of its own run.
        NewGame.Play(crashIndex, multiplayer);
    });

    /// <summary>
    /// A missing path throws a NullReferenceException rather than giving false. Tests that expect
    /// an object to be absent use Assert.Null on Find instead.
    /// </summary>
    private static bool Active(string path) => GameObject.Find(path).activeSelf;

    /// <summary>
    /// Build makes a new WeatherSystem on each Play, so this counts only the strikes of the latest
    /// run.
    /// </summary>
    private static int Strikes => GameObject.Find("Atmosphere/WeatherSystem").GetComponent<WeatherSystem>().LightningStrikes;

    private static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));

    [Fact]
    public void LoadingLoadsTheBankAndAttachesThePostfixes()
    {
        ModLoader.Load(typeof(Mod).Assembly);

        Assert.Contains(Path.Combine(LoaderEnvironment.ModsDirectory, "RiseSpot/Alpha/LapTop/master.bank"), SoundTools.Banks);
        foreach (MethodInfo method in new[] { "TriggerBulletHitA", "StartCrashSequence", "StartManoeuvre", "RaiseTheCurtain", "PostStartHook" }
            .Select(name => AccessTools.Method(typeof(OpeningCutscene), name)).Append(AccessTools.Method(typeof(CrashCutsceneBase), "CrashWakeUpFinalize")))
        {
            // Harmony reports the patches on the shared method, so other tests' loads would show
            // up here. Exactly one postfix from a class nested in Utility proves that repeated
            // loads never stack the patch.
            Assert.Single(Harmony.GetPatchInfo(method).Postfixes, patch => patch.PatchMethod.DeclaringType.DeclaringType == typeof(Utility));
        }
    }

    [Fact]
    public void SettingsFileHoldsTheDefaultsAndTurnsOffTheChoppersAndKelvinsLook()
    {
        Play();
        // Lines that start with '[' or contain " = " keep only section headers and keys. This
        // drops the "# displayName" lines and the blank separators that SaveToFile writes.
        Assert.Equal(new[] { "[openingscene]", "enableMoreChoppers = true", "enableSoldierKelvin = true", "[crashscene]", "enableFireEffects = false", "enableLootSpawn = false" },
            File.ReadLines(Settings).Where(line => line.StartsWith('[') || line.Contains(" = ")));

        // The crashscene section is left out, so its entries fall back to their defaults while
        // both opening switches are read as false.
        Play(settings: "[openingscene]\nenableMoreChoppers = false\nenableSoldierKelvin = false\n");

        Assert.Null(GameObject.Find(HelicopterB + "RiseSpotChopper0"));
        Assert.Null(GameObject.Find(HelicopterB + "RiseSpotChopper1"));
        // These are the states KelvinGeo builds, so the mod left the intro's Kelvin as it found
        // him.
        Assert.True(Active(IntroKelvin + "RobbyHead") && !Active(IntroKelvin + "head"));
        Assert.True(Active("HelicopterTreeCrashCutscene(Clone)/positionOffset/introTreeCrash_ANIM_main_helicopter/Chopper/rotateOffset/chopper_CST1/moveOffset/RobbyCutScene/TacticalSoldier/GEO/RobbyHead"));
    }

    [Fact]
    public void GameStartSpawnsTheGpsTracker()
    {
        Play();

        // ItemTools names the prefab "Pickup412", and Instantiate appends "(Clone)", which makes
        // the copy a scene root.
        Transform tracker = GameObject.Find("Pickup412(Clone)").transform;
        // Record struct equality compares floats exactly, so the spawn position must match these
        // values to the last bit.
        Assert.Equal(new Vector3(378.3884f, 444.7205f, -663.9755f), tracker.position);
        Assert.Equal(new Vector3(270f, 0f, 0f), tracker.localRotation.eulerAngles);
    }

    [Fact]
    public void OpeningBecomesANightFlight()
    {
        string log = Play();

        // Build sets hour 8 on the intro's ForceTimeOfDay.
        Assert.Equal(18, GameObject.Find("OpeningCutscene").GetComponent<ForceTimeOfDay>()._timeOfDay.hours);
        // DebugConsole starts at 8f, so 4f shows that TrySetTimeOfDay was called with a parsable
        // hour.
        Assert.Equal(4f, DebugConsole.Instance.CurrentTime);
        Assert.Equal(15, Utility.spawnList.Count(spawn => spawn.transform.parent == GameObject.Find("RiseSpotSpawns").transform));
        Assert.False(Active(IntroHeli + "Lighting"));
        Light light = GameObject.Find(IntroHeli + "Point Light (3)").GetComponent<Light>();
        Assert.Equal((new Color(0.6353f, 1.0f, 0.8395f, 1.0f), 6570f), (light.color, light.intensity));
        // The double suffix marks a copy of a copy: the instantiated object was itself already
        // named "MultiTool(Clone)".
        Assert.Equal(new Vector3(13f, 13f, 13f), GameObject.Find(IntroHeli + "MultiTool(Clone)(Clone)").transform.localScale);
        Assert.Equal(new Vector3(-5.8836f, -11.6746f, -0.5655f), GameObject.Find(IntroHeli + "ShotgunModel").transform.localPosition);
        // Build leaves the source Backpack inactive, and Copy keeps activeSelf, so an active copy
        // shows the mod switched it on.
        Assert.True(Active(IntroHeli + "Backpack(Clone)"));
        Assert.False(Active(IntroHeli + "Backpack(Clone)/Backpack/BackpackToArtifactLightning"));
        Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), GameObject.Find(IntroHeli + "Trails(Clone)").transform.localScale);
        // This is the reverse of what KelvinGeo builds: RobbyHead off, and head, sunglasses and
        // mask on.
        Assert.Equal(new[] { false, true, true, true }, new[] { "RobbyHead", "head", "sunglasses", "mask" }.Select(part => Active(IntroKelvin + part)));
        // Found by name alone, so the laptop copy sits at the scene root and not under the
        // chopper.
        Assert.NotNull(GameObject.Find("lapTop1(Clone)/Display_Laptop 1/LaptopB"));
        Assert.NotNull(GameObject.Find(HelicopterB + "RiseSpotChopper0"));
        Assert.NotNull(GameObject.Find(HelicopterB + "RiseSpotChopper1"));
        Assert.Contains("GO found! HelicopterTreeCrashCutscene", log);
    }

    [Fact]
    public void MultiplayerIsRefused()
    {
        // Passing multiplayer makes NewGame give LocalPlayer.Entity a BoltEntity object instead of
        // null.
        string log = Play(multiplayer: true);

        Assert.Contains("[ERROR] RiseSpot is just a Singleplayer mod! You cant use them in Multiplayer", log);
        Assert.Null(GameObject.Find("RiseSpotSpawns"));
        // 9 is the hour CrashCutscene builds, so the crash keeps its original time.
        Assert.Equal(9, GameObject.Find("HelicopterTreeCrashCutscene(Clone)").GetComponent<ForceTimeOfDay>()._timeOfDay.hours);
        Assert.Equal(0, Strikes);
        Assert.Empty(HudGui._instance.Messages);
        // Only the emergency pack that Build puts in the inventory remains.
        Assert.Equal(new[] { 483 }, LocalPlayer.Inventory);
    }

    [Fact]
    public void BulletHitLightsTheFireWhereLightTwoWas()
    {
        string log = Play();

        GameObject fire = GameObject.Find(IntroHeli + "Trails(Clone)");
        Assert.True(fire.activeSelf);
        // Comparing local positions is meaningful only because the fire and the light are siblings
        // under HelicopterA. Build moves light (3) to (1.2, -3.4, 2.5).
        Assert.Equal(GameObject.Find(IntroHeli + "Point Light (3)").transform.localPosition, fire.transform.localPosition);
        Assert.False(Active(IntroHeli + "Point Light (3)"));
        Assert.False(Active(IntroHeli + "Point Light"));
        Assert.Contains("Triggered BulletA", log);
    }

    [Fact]
    public void BulletHitAndCrashSequenceEachStrikeLightning()
    {
        string log = Play();

        // One strike for the bullet hit and one for the crash sequence.
        Assert.Equal(2, Strikes);
        // \s+ allows only whitespace between the four messages, so they must be logged one
        // straight after another, in the order NewGame calls the hooks.
        Assert.Matches("RaiseTheCurtain\\s+StartManoeuvre\\s+Triggered BulletA\\s+StartCrashSequence", log);
    }

    [Theory]
    [InlineData(0, "HelicopterTreeCrashCutscene(Clone)/positionOffset/introTreeCrash_ANIM_main_helicopter/Chopper/rotateOffset/chopper_CST1/moveOffset/", "HelicopterAActorPosition/HelicopterA/Lighting", "HelicopterAActorPosition/HelicopterA/Point Light", "HelicopterAActorPosition/HelicopterA/Point Light (3)")]
    [InlineData(1, "HelicopterOceanCrashCutscene(Clone)/sceneReposition/introLakeCrash_ANIM_helicopter/Chopper/rotateOffset/chopper_CST1/moveOffset/", "HelicopterAActorPosition/HelicopterA/Render/Lighting", "HelicopterAActorPosition/HelicopterA/Point Light", "HelicopterAActorPosition/HelicopterA/Point Light (3)")]
    [InlineData(2, "HelicopterSnowCrashCutscene(Clone)/repositionScene/introSnowCrash_ANIM_helicopter/Chopper/rotateOffset/chopper_CST1/moveOffset/", "Area Light", "Area Light (1)", "Area Light (2)")]
    public void CrashMovesToARandomSpot(int crashIndex, string chopper, params string[] lights)
    {
        Play(crashIndex);

        // The first path segment is the clone's root name, for example
        // "HelicopterTreeCrashCutscene(Clone)".
        GameObject crash = GameObject.Find(chopper.Split('/')[0]);
        CrashCutsceneBase cutscene = crash.GetComponent<CrashCutsceneBase>();
        Vector3 spot = cutscene._playerSpawnLocation.position;
        Assert.Contains(cutscene._playerSpawnLocation.gameObject, Utility.spawnList);
        // The stub's defaults are true, 5f and hour 9, so each of these three values shows a
        // change made by the mod.
        Assert.Equal((false, 1f, 18), (cutscene._hideHelicopterActor, cutscene._badGuyIntroKnockoutTime, crash.GetComponent<ForceTimeOfDay>()._timeOfDay.hours));
        Assert.All(lights.Append("HelicopterAActorPosition/HelicopterA/Render/Reflection Probe"), light => Assert.False(Active(chopper + light)));
        Assert.False(Active(crash.name + "/BadGuyBadGuyIntro/BadGuyLights"));
        Assert.NotNull(GameObject.Find(chopper + "HelicopterAActorPosition/HelicopterA/MultiTool(Clone)"));
        Assert.True(Active(chopper + "RobbyCutScene/TacticalSoldier/GEO/mask"));
        Assert.False(Active(chopper + "RobbyCutScene/TacticalSoldier/GEO/RobbyHead"));
        // The laptop must land within 2 units of the new spawn spot. The axe soldier below must be
        // within 1.
        Assert.InRange(Distance(GameObject.Find("lapTop1(Clone)").transform.position, spot), 0f, 2f);
        Assert.True(Active("lapTop1(Clone)/Display_Laptop 1/LaptopB/MusicPlayer") && Active("lapTop1(Clone)/Display_Laptop 1/LaptopB/MusicPlayer (1)"));
        Assert.InRange(Distance(GameObject.Find("RiseSpotAxeTactiCool").transform.position, spot), 0f, 1f);
        Assert.NotNull(GameObject.Find("RiseSpotAxeTactiCool/GEO/Pickup379(Clone)"));
        Assert.NotNull(GameObject.Find("RiseSpotAxeTactiCool/GEO/Pickup589(Clone)"));
        // This holds for all three crashes, although only the tree cutscene holds a
        // TreeCrashTacticool, and Build makes its BlackA inactive.
        Assert.True(Active("RiseSpotAxeTactiCool/GEO/HeadVariants/BlackA"));
        // Only the tree crash builds a "Point Light (1)", so the copied crash light is expected
        // for index 0 alone.
        Assert.Equal(crashIndex == 0, GameObject.Find(chopper + "HelicopterAActorPosition/HelicopterA/NewCrashFX(Clone)/Point Light (1)(Clone)") != null);
    }

    [Fact]
    public void PlayerWakesUpWithoutTheEmergencyPack()
    {
        Play();

        Assert.Equal(GameObject.Find("HelicopterTreeCrashCutscene(Clone)").GetComponent<CrashCutsceneBase>()._playerSpawnLocation.position, LocalPlayer.Transform.position);
        Assert.True(LocalPlayer.AnimControl.StoodUp);
        Assert.False(LocalPlayer.AnimControl._standUpEmergencyPackProp.activeSelf || LocalPlayer.AnimControl._standUpInventoryWrapProp.activeSelf);
        Assert.Equal(0f, LocalPlayer.Vitals.LungBreathing.CurrentLungAir);
        // The emergency pack 483 is gone, and item 413 is the only item left.
        Assert.Equal(new[] { 413 }, LocalPlayer.Inventory);
        Assert.Equal(new[] { "You've been kidnapped and haven't found your emergency pack... Good luck", "<color=red>Find the GPSTRACKER</color>" }, HudGui._instance.Messages);
    }

    [Fact]
    public void ChangeCrashSpawnLogsAnUnknownCrashIndexAndAnEmptySpawnList()
    {
        Play();

        // Crash indices run from 0 to 2, so 3 falls into the unknown case.
        Utility._searchIndex = 3;
        Assert.Contains("Unknown crash index.", Logged(Utility.ChangeCrashSpawn));
        // Only after the index check: the next call then reaches the empty list. Play fills the
        // list again in any later test.
        Utility.spawnList.Clear();
        Assert.Contains("[ERROR] Spawn list is empty.", Logged(Utility.ChangeCrashSpawn));
    }
}
