// Plays a new game of the stand-in Sons of the Forest with RiseSpot loaded as RedLoader loads it, then prints
// what the mod changed. dotnet run --project example -- [0|1|2] [multiplayer]   (crash 0 tree, 1 ocean, 2 snow)
using System;
using System.Linq;
using System.IO;
using RedLoader;
using RedLoader.Utils;
using Sons;
using Sons.Cutscenes;
using Sons.Environment;
using SonsSdk;
using TheForest;
using TheForest.Utils;
using TheForest.World;
using UnityEngine;

// Loads the mod assembly through the loader, starts a new game at the chosen crash site, then
// reads the resulting scene and prints each change the mod made. Loading comes first so the mod is
// in place while the game starts, and the report reads only what Play leaves behind. With no
// arguments the crash index is 0, and a non-numeric first argument makes int.Parse throw.
int crashIndex = args.Length > 0 ? int.Parse(args[0]) : 0;
ModLoader.Load(typeof(RiseSpot.Mod).Assembly);
// Multiplayer is on when any argument equals "multiplayer", but the first argument is always
// parsed as the crash index, so the flag must follow a number, as in "1 multiplayer".
NewGame.Play(crashIndex, args.Contains("multiplayer"));

GameObject intro = GameObject.Find("OpeningCutscene");
// Single throws unless exactly one scene root has a CrashCutsceneBase and a name ending in
// "(Clone)", Unity's suffix for instantiated copies, so only the spawned crash scene matches.
GameObject crash = GameObject.SceneRoots.Single(root => root.GetComponent<CrashCutsceneBase>() && root.name.EndsWith("(Clone)"));
Console.WriteLine();
Console.WriteLine("What RiseSpot changed:");
Console.WriteLine($"  FMOD banks loaded: {string.Join(", ", SoundTools.Banks)}");
Console.WriteLine($"  player woke at {LocalPlayer.Transform.position} ({crash.GetComponent<CrashCutsceneBase>()._playerSpawnLocation.name} in {crash.name}), stood up: {LocalPlayer.AnimControl.StoodUp}");
Console.WriteLine($"  HUD messages: {string.Join(" | ", HudGui._instance.Messages)}");
Console.WriteLine($"  items: {string.Join(", ", LocalPlayer.Inventory)}");
// Only instantiated roots whose names start with "Pickup" are listed, and none are printed if
// nothing was spawned.
foreach (GameObject pickup in GameObject.SceneRoots.Where(root => root.name.StartsWith("Pickup") && root.name.EndsWith("(Clone)")))
{
    Console.WriteLine($"  pickup spawned: {pickup.name} at {pickup.transform.position} rotated {pickup.transform.localRotation}");
}
Console.WriteLine($"  lightning strikes: {GameObject.Find("Atmosphere/WeatherSystem").GetComponent<WeatherSystem>().LightningStrikes}");
Console.WriteLine($"  time of day: console {DebugConsole.Instance.CurrentTime}, intro forced to {intro.GetComponent<ForceTimeOfDay>()._timeOfDay}, crash forced to {crash.GetComponent<ForceTimeOfDay>()._timeOfDay}");
string helicopterB = "OpeningCutscene/RootObject/introCrash_ANIM_helicopters_extended/masterRotate/radiusOffset/Chopper1/Chopper2ShakeSetup/imp_camera1_ShakeControl/imp_camera1_Shake/helicopterBActorPosition/";
// A failed Find returns null, which converts to false, so a missing chopper prints "absent"
// instead of throwing.
Console.WriteLine($"  extra choppers: RiseSpotChopper0 {(GameObject.Find(helicopterB + "RiseSpotChopper0") ? "there" : "absent")}, RiseSpotChopper1 {(GameObject.Find(helicopterB + "RiseSpotChopper1") ? "there" : "absent")}");
string kelvin = "OpeningCutscene/RootObject/introCrash_ANIM_helicopters_extended/masterRotate/radiusOffset/largeSpinOffset/pathOffset/Chopper/rotateOffset/chopper_CST1/moveOffset/Tacti2ActorPosition/RobbyCutScene/TacticalSoldier/GEO/";
Console.WriteLine($"  Kelvin wears: {(GameObject.Find(kelvin + "RobbyHead").activeSelf ? "his own head (RobbyHead)" : "the tacticool look (head, sunglasses, mask)")}");
// Only the settings path is printed; the file itself is not read.
Console.WriteLine($"  settings: {Path.Combine(LoaderEnvironment.UserDataDirectory, "RiseSpot.cfg")}");
