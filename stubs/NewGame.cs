// Stand-in for Sons of the Forest itself, which no registry serves: a new game built in code, holding only the
// objects that RiseSpot looks up, at the paths and with the components it names, and the game's own opening
// sequence as far as RiseSpot hooks into it. Frames run through RedLoader's ModLoader as the game goes.
using System;
using System.Collections.Generic;
using RedLoader;
using Sons.Animation.PlayerControl;
using Sons.Cutscenes;
using Sons.Environment;
using Sons.Utils;
using TheForest;
using TheForest.Utils;
using TheForest.World;
using UnityEngine;

namespace Sons
{
    public static class NewGame
    {
        private const string IntroChopper = "RootObject/introCrash_ANIM_helicopters_extended/masterRotate/radiusOffset/largeSpinOffset/pathOffset/Chopper/rotateOffset/chopper_CST1/moveOffset/";
        private const string HelicopterA = "HelicopterAActorPosition/HelicopterA/";
        private const string Kelvin = "RobbyCutScene/TacticalSoldier/GEO";

        // Plays the opening of a new game with this crash (0 tree, 1 ocean, 2 snow) up to the wake-up
        public static void Play(int crashIndex, bool multiplayer)
        {
            OpeningCutscene opening = Build(crashIndex, multiplayer);
            ModLoader.OnGameStarted();
            foreach (Action step in new Action[] { opening.PostStartHook, opening.RaiseTheCurtain, opening.StartManoeuvre, opening.TriggerBulletHitA, opening.StartCrashSequence })
            {
                step();
                ModLoader.OnUpdate();
            }
            GameObject.Find(opening._helicopterCrashCutscenes[crashIndex].name + "(Clone)").GetComponent<CrashCutsceneBase>().CrashWakeUpFinalize();
        }

        private static OpeningCutscene Build(int crashIndex, bool multiplayer)
        {
            GameObject.SceneRoots.Clear();
            OpeningCutscene.crashIndex = crashIndex;
            DebugConsole.Instance = new DebugConsole();
            HudGui._instance = new HudGui();
            Child(new GameObject("Atmosphere"), "WeatherSystem").AddComponent<WeatherSystem>();

            GameObject player = new GameObject("LocalPlayer");
            Child(player, "InventorySystem/Visuals/TEMP/MultiTool").SetActive(false);
            LocalPlayer.Transform = player.transform;
            LocalPlayer.Entity = multiplayer ? Child(player, "BoltEntity") : null;
            LocalPlayer.AnimControl = player.AddComponent<PlayerAnimControl>();
            LocalPlayer.AnimControl._standUpEmergencyPackProp = Child(player, "StandUpEmergencyPack");
            LocalPlayer.AnimControl._standUpInventoryWrapProp = Child(player, "StandUpInventoryWrap");
            LocalPlayer.Vitals = new Vitals();
            LocalPlayer.Inventory = new List<int> { 483 }; // the emergency pack

            GameObject boss = new GameObject("BossMutantIntroSceneSetup");
            boss.AddComponent<Cutscene>();
            Child(boss, "BossMutantChopperB/Root/TailExplosion/MolotovExplosion/FireBall/Trails");
            GameObject stronghold = new GameObject("GetToTheChopperCutsceneSceneSetup");
            stronghold.AddComponent<GetToTheChopperCutscene>()._backpackRoot = Child(stronghold, "BackpackPackage");
            Child(stronghold, "BackpackPackage/Root/Backpack/Backpack/BackpackToArtifactLightning");
            Child(stronghold, "BackpackPackage/Root/Backpack").SetActive(false);

            GameObject intro = new GameObject("OpeningCutscene");
            intro.AddComponent<ForceTimeOfDay>()._timeOfDay = new TimeOfDay(0, 8, 0, 0, 0);
            OpeningCutscene opening = intro.AddComponent<OpeningCutscene>();
            Child(intro, IntroChopper + HelicopterA + "Lighting");
            Lights(intro, IntroChopper + HelicopterA, "Point Light", "Point Light (3)");
            Child(intro, IntroChopper + HelicopterA + "Point Light (3)").transform.localPosition = new Vector3(1.2f, -3.4f, 2.5f);
            Child(intro, IntroChopper + HelicopterA + "ShotgunModel");
            KelvinGeo(intro, IntroChopper + "Tacti2ActorPosition/" + Kelvin);
            string laptop = IntroChopper + "playerActorPosition/PlayerAnimatorController/Root/Hips/lapTop1/Display_Laptop 1/LaptopB/";
            Child(intro, laptop + "MusicPlayer").SetActive(false);
            Child(intro, laptop + "MusicPlayer (1)").SetActive(false);
            Child(intro, laptop + "LaptopIntroScreens");
            Child(intro, "RootObject/introCrash_ANIM_helicopters_extended/masterRotate/radiusOffset/Chopper1/Chopper2ShakeSetup/imp_camera1_ShakeControl/imp_camera1_Shake/helicopterBActorPosition/HelicopterB");

            string tree = "positionOffset/introTreeCrash_ANIM_main_helicopter/Chopper/rotateOffset/chopper_CST1/moveOffset/";
            GameObject treeCrash = CrashCutscene<HelicopterTreeCrashCutscene>("HelicopterTreeCrashCutscene", tree, HelicopterA + "Lighting", HelicopterA + "Point Light", HelicopterA + "Point Light (3)");
            Child(treeCrash, tree + HelicopterA + "Render/HeatDistortionR/Point Light (1)").AddComponent<Light>();
            GameObject tacticool = Child(treeCrash, "CrashedHelicopter/TreeCrashTacticool");
            tacticool.AddComponent<GenericDistanceActivator>();
            Child(tacticool, "GEO/HeadVariants/CaucasianMask");
            Child(tacticool, "GEO/HeadVariants/BlackA").SetActive(false);
            treeCrash.GetComponent<HelicopterTreeCrashCutscene>()._crashedHelicopterGo = Child(treeCrash, "CrashedHelicopter");

            string ocean = "sceneReposition/introLakeCrash_ANIM_helicopter/Chopper/rotateOffset/chopper_CST1/moveOffset/";
            string snow = "repositionScene/introSnowCrash_ANIM_helicopter/Chopper/rotateOffset/chopper_CST1/moveOffset/";
            opening._helicopterCrashCutscenes = new[]
            {
                treeCrash,
                CrashCutscene<HelicopterOceanCrashCutscene>("HelicopterOceanCrashCutscene", ocean, HelicopterA + "Render/Lighting", HelicopterA + "Point Light", HelicopterA + "Point Light (3)"),
                CrashCutscene<HelicopterSnowCrashCutscene>("HelicopterSnowCrashCutscene", snow, "Area Light", "Area Light (1)", "Area Light (2)")
            };
            return opening;
        }

        // A crash cutscene prefab: the player spawns at its own spot, by day, the bad guy and the helicopter lit
        private static GameObject CrashCutscene<T>(string name, string chopper, params string[] lights) where T : CrashCutsceneBase, new()
        {
            GameObject crash = new GameObject(name);
            crash.AddComponent<ForceTimeOfDay>()._timeOfDay = new TimeOfDay(0, 9, 0, 0, 0);
            crash.AddComponent<T>()._playerSpawnLocation = Child(crash, "PlayerSpawnLocation").transform;
            Child(crash, "BadGuyBadGuyIntro/BadGuyLights");
            Child(crash, chopper + HelicopterA + "Render/Reflection Probe");
            Lights(crash, chopper, lights);
            KelvinGeo(crash, chopper + Kelvin);
            return crash;
        }

        private static void Lights(GameObject root, string path, params string[] names)
        {
            foreach (string name in names)
            {
                Child(root, path + name).AddComponent<Light>();
            }
        }

        // Kelvin as the game dresses him: his own head on, the tacticool look off
        private static void KelvinGeo(GameObject root, string path)
        {
            GameObject geo = Child(root, path);
            Child(geo, "RobbyHead");
            foreach (string part in new[] { "head", "sunglasses", "mask" })
            {
                Child(geo, part).SetActive(false);
            }
        }

        // Finds or makes the objects along the path below parent, and returns the last
        private static GameObject Child(GameObject parent, string path)
        {
            Transform at = parent.transform;
            foreach (string name in path.Split('/'))
            {
                Transform child = at.Find(name);
                if (child == null)
                {
                    child = new GameObject(name).transform;
                    child.SetParent(at, false);
                }
                at = child;
            }
            return at.gameObject;
        }
    }
}
