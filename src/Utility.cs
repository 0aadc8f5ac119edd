/*
 * Harmony postfixes on the opening cutscene and crash wake-up change a single-player intro: new
 * wake-up spawn points, night lighting and extra props. The PostStartHook postfix is the entry
 * point. It stores the intro objects and runs OpeningCutsceneSetup, which registers the spawns,
 * builds the props, reads the crash index and stores it in _searchIndex. ChangeCrashSpawn later
 * uses _searchIndex to choose the tree, ocean or snow branch, and it expects crashScene to already
 * refer to the matching crash cutscene object. All state lives in static fields shared by the
 * patches and helpers, so each value must be assigned before the patch or helper that reads it
 * runs.
 */
using HarmonyLib;
using RedLoader;
using Sons.Cutscenes;
using Sons.Environment;
using Sons.Items.Core;
using Sons.Weapon;
using SonsSdk;
using System;
using System.Collections.Generic;
using TheForest;
using TheForest.Utils;
using UnityEngine;

namespace RiseSpot
{

    /// <summary>
    /// A MonoBehaviour whose members are all static, so no instance of it is needed; it serves as a
    /// holder for shared state, patch classes and helpers.
    /// </summary>
    internal class Utility : MonoBehaviour
    {

        /// <summary>
        /// Empty root object named "RiseSpotSpawns", created anew each time OpeningCutsceneSetup
        /// runs.
        /// </summary>
        public static GameObject RiseSpotSpawns;
        /// <summary>
        /// Assigned in the PostStartHook postfix. setupSecondChopper, disableSounds and the
        /// crash-index lookup in OpeningCutsceneSetup read it, so none of them can run before that
        /// postfix.
        /// </summary>
        public static OpeningCutscene openingCutscene;


        /// <summary>
        /// Crash cutscene object used by ChangeCrashSpawn and the light helpers. Their paths either
        /// start with its name (for GameObject.Find) or are relative to it (for transform.Find), so
        /// it must be the object matching _searchIndex.
        /// </summary>
        public static GameObject crashScene;
        /// <summary>
        /// The GameObject of the OpeningCutscene instance. Its ForceTimeOfDay component and the
        /// laptop path are both resolved from it.
        /// </summary>
        public static GameObject introScene;
        /// <summary>
        /// bulletPatch reads introLight2's local position and disables both lights, so both must be
        /// set before TriggerBulletHitA fires.
        /// </summary>
        public static GameObject introLight2;
        public static GameObject introLight3;

        /// <summary>
        /// Active copy of the player's MultiTool made by setupShovel; it is also the template for
        /// the shovel placed on the intro helicopter.
        /// </summary>
        public static GameObject shovelCopy;

        /// <summary>
        /// Copy of the intro laptop, instantiated as the last step of OpeningCutsceneSetup.
        /// </summary>
        public static GameObject laptop;

        public static GameObject crashFX;

        // Variables to store the instantiated lights

        public static Light introLightComp1;
        public static Light introLightComp2;
        public static FMODCustom.Channel vo_channel = null;
        /// <summary>
        /// Moved and activated in bulletPatch, so it must exist before that patch runs.
        /// </summary>
        public static GameObject fireCopy;
        /// <summary>
        /// Passed as a string to DebugConsole.TrySetTimeOfDay after setup in the PostStartHook
        /// postfix.
        /// </summary>
        private static string wakeuptime = "4";

        /// <summary>
        /// Index into spawnList picked in ChangeCrashSpawn. The int overload of Random.Range
        /// excludes the upper bound, so with 15 entries it lies in 0..14.
        /// </summary>
        public static int randomIndex;

        /// <summary>
        /// Set together with _goName by StartSearch.
        /// </summary>
        public static bool _startSearch = false;

        public static bool createdSpawns = false;

        /// <summary>
        /// Cleared at the start of OpeningCutsceneSetup and read by ChangeCrashSpawn, which refuses
        /// to run when it is empty.
        /// </summary>
        public static List<GameObject> spawnList = new List<GameObject>();

        /// <summary>
        /// Holds the chosen crash cutscene's _crashWakeUpCoroutine, copied in every non-default
        /// branch of ChangeCrashSpawn.
        /// </summary>
        private static Coroutine _crashWakeupCoro;


        /// <summary>
        /// Runs after the game's TriggerBulletHitA on the opening cutscene.
        /// </summary>
        [HarmonyPatch(typeof(OpeningCutscene), "TriggerBulletHitA")]
        public class bulletPatch
        {

            /// <summary>
            /// Moves fireCopy to introLight2's localPosition. That matches the light's world spot
            /// only if both share a parent. It then switches fireCopy on, turns off introLight2 and
            /// introLight3, and calls RiseAdd.doStrike.
            /// </summary>
            private static void Postfix()
            {

                // Relies on LocalPlayer.Entity converting to bool. The body of each patch runs
                // only when that conversion yields false, which the code treats as single player.
                bool Multiplayer = LocalPlayer.Entity;
                if (!Multiplayer)
                {
                    RLog.Msg("Triggered BulletA");

                    //copy fire from cutscene on plane
                    fireCopy.transform.localPosition = introLight2.transform.localPosition;
                    fireCopy.SetActive(true);
                    introLight2.SetActive(false);
                    introLight3.SetActive(false);

                    // doStrike is also called from the StartCrashSequence postfix, so it runs at
                    // both points of the intro.
                    RiseAdd.doStrike();
                }
            }
        }

        /// <summary>
        /// Runs after StartCrashSequence and triggers RiseAdd.doStrike in single player.
        /// </summary>
        [HarmonyPatch(typeof(OpeningCutscene), "StartCrashSequence")]
        public class closeLapTop
        {

            private static void Postfix()
            {

                bool Multiplayer = LocalPlayer.Entity;
                if (!Multiplayer)
                {
                    RLog.Msg("StartCrashSequence");


                    RiseAdd.doStrike();



                }
            }
        }

        /// <summary>
        /// Postfix that only logs when StartManoeuvre runs in single player.
        /// </summary>
        [HarmonyPatch(typeof(OpeningCutscene), "StartManoeuvre")]
        public class manoeuvre
        {

            private static void Postfix()
            {


                bool Multiplayer = LocalPlayer.Entity;
                if (!Multiplayer)
                {
                    RLog.Msg("StartManoeuvre");

                }
            }
        }

        /// <summary>
        /// Postfix that only logs when RaiseTheCurtain runs in single player.
        /// </summary>
        [HarmonyPatch(typeof(OpeningCutscene), "RaiseTheCurtain")]
        public class riseTheCurtain
        {

            private static void Postfix()
            {


                bool Multiplayer = LocalPlayer.Entity;
                if (!Multiplayer)
                {
                    RLog.Msg("RaiseTheCurtain");
                }
            }
        }

        /// <summary>
        /// Entry point of the intro changes, run after PostStartHook.
        /// </summary>
        [HarmonyPatch(typeof(OpeningCutscene), "PostStartHook")]
        public class crashStartPatch
        {

            private static void Postfix(ref OpeningCutscene __instance)
            {
                bool Multiplayer = LocalPlayer.Entity;

                // In multiplayer it returns before any static field is assigned, so none of the
                // setup below happens.
                if (Multiplayer)
                {
                    RLog.Error("RiseSpot is just a Singleplayer mod! You cant use them in Multiplayer");
                    return;
                }


                RLog.Msg("PostStartHook");


                // introScene must be assigned before OpeningCutsceneSetup, which reads its
                // ForceTimeOfDay component and finds the laptop under it.
                introScene = __instance.gameObject;
                RLog.Msg(__instance.gameObject.name);
                openingCutscene = __instance.GetComponent<OpeningCutscene>();
                OpeningCutsceneSetup();

                // The time is set after setup, so it follows the ForceTimeOfDay value written
                // during setup.
                DebugConsole.Instance.TrySetTimeOfDay(wakeuptime);

                // The extra helicopters are only added when the enableMoreChoppers config entry is
                // on.
                if (Config.ConfigClass.enableMoreChoppers.Value)
                    setupSecondChopper();
            }
        }

        /// <summary>
        /// Runs after the game finishes the crash wake-up on any CrashCutsceneBase.
        /// </summary>
        [HarmonyPatch(typeof(CrashCutsceneBase), "CrashWakeUpFinalize")]
        public class badguyRemoved
        {

            private static void Postfix(CrashCutsceneBase __instance)
            {



                bool Multiplayer = LocalPlayer.Entity;
                if (!Multiplayer)
                {
                    RLog.Msg("[RiseSpot] CrashCutscene : DONE");
                    // StopAllCoroutines halts every coroutine on this cutscene component after the
                    // game's own finalize step, and only then is RiseAdd.setAfterlife called.
                    __instance.StopAllCoroutines();
                    RiseAdd.setAfterlife();
                }
            }
        }

        /// <summary>
        /// Must run after introScene and openingCutscene are set. It resets spawnList, forces the
        /// intro time and creates the spawns and props. It then records which crash cutscene the
        /// game will use and copies the laptop.
        /// </summary>
        public static void OpeningCutsceneSetup()
        {
            // Clearing first stops a second run from adding a second set of entries to the list.
            spawnList.Clear();

            // The same TimeOfDay arguments are written to the crash scene by setNightTime, so the
            // intro and the crash use one forced time.
            TimeOfDay tod = new TimeOfDay(0, 18, 0, 0, 0);


            ForceTimeOfDay forceTOD = introScene.GetComponent<ForceTimeOfDay>();
            forceTOD._timeOfDay = tod;

            RiseSpotSpawns = new GameObject("RiseSpotSpawns");



            // Fifteen named spawn points at fixed world coordinates. ChangeCrashSpawn picks from
            // spawnList, with each entry equally likely.
            RiseAdd.CreateSpawn("GolfCamp", 1046.87f, 143.0273f, 1037.911f);
            RiseAdd.CreateSpawn("MyFavSpot", 1237.714f, 155.0914f, 681.9155f);
            RiseAdd.CreateSpawn("SmallCultLake", 1366.741f, 179.4061f, 502.172f);
            RiseAdd.CreateSpawn("Peninsula", 1614.405f, 43.499f, -1157.943f);
            RiseAdd.CreateSpawn("FrozenLake", 218.5358f, 522.7545f, -336.5223f);
            RiseAdd.CreateSpawn("SmallFrozenCamp", -465.5854f, 322.9611f, -337.511f);
            RiseAdd.CreateSpawn("AbaCamp", 1597.66f, 25.436f, -1707.249f);
            RiseAdd.CreateSpawn("Skeletonssnsnsnsn", -677.5619f, 67.6362f, 1571.268f);
            RiseAdd.CreateSpawn("GolfLake", 758.1239f, 64.9664f, 1338.328f);
            RiseAdd.CreateSpawn("CaveGEntance", 1697.536f, 28.5672f, 1021.012f);
            RiseAdd.CreateSpawn("CoffinWakeup", -982.9527f, 266.185f, -686.5486f);
            RiseAdd.CreateSpawn("SmallFish", -1295.307f, 244.3432f, -774.2103f);
            RiseAdd.CreateSpawn("MassGrave", -920.9973f, 91.5636f, 1454.863f);
            RiseAdd.CreateSpawn("GolfCartPond", -284.8049f, 155.7106f, 736.6395f);
            RiseAdd.CreateSpawn("Captain", -515.1611f, 14.7567f, -1875.294f);


            // Prop setup happens here while the intro hierarchy is live. setupShovel needs the
            // player's MultiTool and the intro HelicopterA to exist.
            RiseAdd.setIntroLight();
            setupShovel();
            RiseAdd.setupShotgun();
            RiseAdd.setupBackpack();
            RiseAdd.setupRobby();
            RiseAdd.setupSmallFire();


            // The index both selects the crash cutscene and becomes _searchIndex. A value outside
            // _helicopterCrashCutscenes throws here, before _searchIndex is set.
            int crashIndex = OpeningCutscene.GetCrashIndex();
            RLog.Msg($"CrashIndex: {crashIndex}");
            RLog.Msg(openingCutscene._helicopterCrashCutscenes[crashIndex].name);


            // ChangeCrashSpawn switches on this value: case 0 uses HelicopterTreeCrashCutscene,
            // case 1 HelicopterOceanCrashCutscene, case 2 HelicopterSnowCrashCutscene.
            _searchIndex = crashIndex;

            // Records the selected crash cutscene's name in _goName and sets _startSearch to true.
            StartSearch(openingCutscene._helicopterCrashCutscenes[crashIndex].name, true);


            string laptopPath = "RootObject/introCrash_ANIM_helicopters_extended/masterRotate/radiusOffset/largeSpinOffset/pathOffset/Chopper/rotateOffset/chopper_CST1/moveOffset/playerActorPosition/PlayerAnimatorController/Root/Hips/lapTop1";

            // Transform.Find returns null when the path is absent, so a changed hierarchy makes
            // the .gameObject access throw.
            GameObject introLaptop = introScene.transform.Find(laptopPath).gameObject;
            laptop = UnityEngine.Object.Instantiate(introLaptop);
        }


        /// <summary>
        /// Needs crashScene and _searchIndex to be set first. It picks a random spawn, points the
        /// crash cutscene's player spawn at it, then adjusts time, lights, shovel, soldier, laptop
        /// and body for that variant.
        /// </summary>
        public static void ChangeCrashSpawn()
        {

            if (spawnList.Count == 0)
            {
                RLog.Error("Spawn list is empty.");
                return;
            }


            randomIndex = UnityEngine.Random.Range(0, spawnList.Count);


            switch (_searchIndex)
            {
                case 0:

                    var heliTreeCrashCutscene = crashScene.GetComponent<HelicopterTreeCrashCutscene>();

                    // The chosen spawn transform is then passed to setupWakeupLaptop and
                    // CopyAndPlaceDeadTacticool, so those props follow the player.
                    heliTreeCrashCutscene._playerSpawnLocation = spawnList[randomIndex].transform;
                    heliTreeCrashCutscene._hideHelicopterActor = false;
                    heliTreeCrashCutscene._badGuyIntroKnockoutTime = 1;

                    // particle
                    string pathToPlayerGo;
                    string pathToFireFlick;

                    // GameObject.Find takes a hierarchy path, so these paths are prefixed with
                    // crashScene.name. The light helpers instead use crashScene.transform.Find
                    // with paths relative to it.
                    pathToPlayerGo = crashScene.name + "/positionOffset/introTreeCrash_ANIM_main_helicopter/Chopper/rotateOffset/chopper_CST1/moveOffset/HelicopterAActorPosition/HelicopterA";
                    pathToFireFlick = pathToPlayerGo + "/Render/HeatDistortionR/Point Light (1)";


                    RiseAdd.copyFireFlicker(pathToPlayerGo, pathToFireFlick);

                    // Night time is forced before the crash lights are switched off, in the same
                    // order as the other two branches.
                    setNightTime();

                    setTreeCrashLight();

                    string pathToPlayerGoIntro;
                    string pathToPlayerGoRobby;
                    string lampSearchPath;

                    lampSearchPath = crashScene.name + "/positionOffset/introTreeCrash_ANIM_main_helicopter/Chopper/rotateOffset/chopper_CST1/moveOffset/HelicopterAActorPosition/HelicopterA";

                    // All three branches use the same local offset for the shovel; only the
                    // HelicopterA path differs between them.
                    RiseAdd.setupCrashShovel(lampSearchPath, -6.0891f, -1.0218f, -5.1127f);

                    pathToPlayerGoRobby = crashScene.name + "/positionOffset/introTreeCrash_ANIM_main_helicopter/Chopper/rotateOffset/chopper_CST1/moveOffset/RobbyCutScene/TacticalSoldier/GEO";

                    setCrashRobby(pathToPlayerGoRobby);
                    RiseAdd.setupWakeupLaptop(heliTreeCrashCutscene._playerSpawnLocation);

                    RiseAdd.CopyAndPlaceDeadTacticool(heliTreeCrashCutscene._playerSpawnLocation);

                    _crashWakeupCoro = heliTreeCrashCutscene._crashWakeUpCoroutine;



                    // Only the tree branch copies the whole HelicopterA object. The copy is left
                    // at the scene root and not stored.
                    GameObject _fireSearch = GameObject.Find(pathToPlayerGo);

                    UnityEngine.Object.Instantiate(_fireSearch);

                    break;

                case 1:

                    // The ocean crash hierarchy sits under "sceneReposition", so its paths differ
                    // from the tree branch's "positionOffset".
                    var heliOceanCrashCutscene = crashScene.GetComponent<HelicopterOceanCrashCutscene>();

                    heliOceanCrashCutscene._playerSpawnLocation = spawnList[randomIndex].transform;
                    heliOceanCrashCutscene._hideHelicopterActor = false;
                    heliOceanCrashCutscene._badGuyIntroKnockoutTime = 1;

                    // path string variables
                    pathToPlayerGoIntro = crashScene.name + "/sceneReposition/introLakeCrash_ANIM_helicopter/Chopper/rotateOffset/chopper_CST1/moveOffset/HelicopterAActorPosition/HelicopterA";
                    pathToPlayerGoRobby = crashScene.name + "/sceneReposition/introLakeCrash_ANIM_helicopter/Chopper/rotateOffset/chopper_CST1/moveOffset/RobbyCutScene/TacticalSoldier/GEO";



                    setNightTime();
                    setOceanCrashLight();


                    RiseAdd.setupCrashShovel(pathToPlayerGoIntro, -6.0891f, -1.0218f, -5.1127f);
                    setCrashRobby(pathToPlayerGoRobby);
                    RiseAdd.setupWakeupLaptop(heliOceanCrashCutscene._playerSpawnLocation);
                    RiseAdd.CopyAndPlaceDeadTacticool(heliOceanCrashCutscene._playerSpawnLocation);

                    _crashWakeupCoro = heliOceanCrashCutscene._crashWakeUpCoroutine;



                    break;


                case 2:

                    // The snow crash hierarchy sits under "repositionScene".
                    var heliSnowCrashCutscene = crashScene.GetComponent<HelicopterSnowCrashCutscene>();

                    heliSnowCrashCutscene._playerSpawnLocation = spawnList[randomIndex].transform;
                    heliSnowCrashCutscene._hideHelicopterActor = false;
                    heliSnowCrashCutscene._badGuyIntroKnockoutTime = 1;

                    // path string variables
                    pathToPlayerGoIntro = crashScene.name + "/repositionScene/introSnowCrash_ANIM_helicopter/Chopper/rotateOffset/chopper_CST1/moveOffset/HelicopterAActorPosition/HelicopterA";
                    pathToPlayerGoRobby = crashScene.name + "/repositionScene/introSnowCrash_ANIM_helicopter/Chopper/rotateOffset/chopper_CST1/moveOffset/RobbyCutScene/TacticalSoldier/GEO";



                    setNightTime();
                    setSnowCrashLight();


                    RiseAdd.setupCrashShovel(pathToPlayerGoIntro, -6.0891f, -1.0218f, -5.1127f);
                    setCrashRobby(pathToPlayerGoRobby);
                    RiseAdd.setupWakeupLaptop(heliSnowCrashCutscene._playerSpawnLocation);
                    RiseAdd.CopyAndPlaceDeadTacticool(heliSnowCrashCutscene._playerSpawnLocation);
                    _crashWakeupCoro = heliSnowCrashCutscene._crashWakeUpCoroutine;

                    break;


                // For an index other than 0, 1 or 2, nothing is changed and the cutscene keeps its
                // own spawn.
                default:
                    RLog.Msg("Unknown crash index.");
                    break;
            }




        }

        /// <summary>
        /// Spawns pickup item 412 at a fixed world position, rotated 270 degrees about X.
        /// </summary>
        public static void spawnEmergPackStuff()
        {
            GameObject emergencyPackPref = SonsSdk.ItemTools.GetPickupPrefab(412).gameObject;
            GameObject emergPack = UnityEngine.Object.Instantiate(emergencyPackPref);

            emergPack.transform.position = new Vector3(378.3884f, 444.7205f, -663.9755f);
            emergPack.transform.localRotation = Quaternion.Euler(270, 0f, 0f);
        }

        /// <summary>
        /// Makes two renamed copies of the intro's HelicopterB and places them under HelicopterB's
        /// own actor-position parent. With local offsets of about 180 and 330 units up, they fly
        /// alongside the original.
        /// </summary>
        private static void setupSecondChopper()
        {
            GameObject findSecondChopper = openingCutscene.transform.Find("RootObject/introCrash_ANIM_helicopters_extended/masterRotate/radiusOffset/Chopper1/Chopper2ShakeSetup/imp_camera1_ShakeControl/imp_camera1_Shake/helicopterBActorPosition/HelicopterB").gameObject;
            if (findSecondChopper != null)
            {


                GameObject newChopper = UnityEngine.Object.Instantiate(findSecondChopper).SetName("RiseSpotChopper0");
                GameObject newChopper2 = UnityEngine.Object.Instantiate(findSecondChopper).SetName("RiseSpotChopper1");


                Transform parentHelicopter = openingCutscene.transform.Find("RootObject/introCrash_ANIM_helicopters_extended/masterRotate/radiusOffset/Chopper1/Chopper2ShakeSetup/imp_camera1_ShakeControl/imp_camera1_Shake/helicopterBActorPosition");

                if (parentHelicopter != null)
                {
                    newChopper.SetParent(parentHelicopter, false);
                    // Scale and position are written after parenting, so the copies end up at
                    // exactly these local values under the parent.
                    newChopper.transform.localScale = Vector3.one;
                    newChopper.transform.localPosition = new Vector3(0.2453f, 180.0000f, 32.5654f);

                    newChopper2.SetParent(parentHelicopter, false);
                    newChopper2.transform.localScale = Vector3.one;
                    newChopper2.transform.localPosition = new Vector3(300.0000f, 330.0000f, 15.8817f);
                }
                else
                {
                    RLog.Error($"cant set new parent at {parentHelicopter}");
                }

            }
            else
            {
                RLog.Error($"cant find Chopper1 at: {findSecondChopper.transform}");
            }
        }

        /// <summary>
        /// Places a lit flare (held item 440) at a random point on the horizontal plane within 2
        /// units of trans. For example, a unit-circle sample of (0.5, -0.25) becomes (1, 0, -0.5)
        /// added to trans.position, at trans's height.
        /// </summary>
        private static void setupFlare(Transform trans)
        {
            // Define the maximum radius within which to spawn amounts
            float maxRadius = 2.0f;

            // Generate a random position within the circle
            Vector2 randomCirclePos = UnityEngine.Random.insideUnitCircle * maxRadius;

            // Convert the random 2D position to a 3D position
            Vector3 randomPosition = new Vector3(randomCirclePos.x, 0f, randomCirclePos.y) + trans.position;

            GameObject flarePref = SonsSdk.ItemTools.GetHeldPrefab(440).gameObject;
            GameObject flare = UnityEngine.Object.Instantiate(flarePref);


            if (flare != null)
            {
                // The flare is kept inactive while it is positioned and its renderable is
                // initialised, then turned on. Only after that are the sound started and the FX
                // child enabled.
                flare.SetActive(false);


                flare.transform.position = randomPosition;

                ItemRenderable renderable = flare.transform.Find("Renderable").GetComponent<ItemRenderable>();
                renderable.OnEnable();
                FlareWeaponController flareController = flare.GetComponent<FlareWeaponController>();

                flare.SetActive(true);

                flareController.StartSfx();

                flare.transform.Find("FlareAnimated(Clone)/FlareFX").gameObject.SetActive(true);
                RLog.Msg("setupFlare : DONE");
            }
            else
            {
                RLog.Msg("Cant find flare?");
            }

        }

        /// <summary>
        /// Mutes the intro sting emitter and disables the AnimatorEvent on the pilot animator, so
        /// that animator's events stop firing.
        /// </summary>
        private static void disableSounds()
        {

            openingCutscene._introAudio._stingEmitter.SetVolume(0f);

            var component = openingCutscene._pilotAnimator.gameObject.GetComponent<Ashkatchap.AnimatorEvents.AnimatorEvent>();
            component.enabled = false;
        }

        /// <summary>
        /// Looks up the path relative to crashScene and disables its AnimatorEvent component when
        /// one is present.
        /// </summary>
        private static void disableCrashMusic(string PathToPlayerGO)
        {
            Transform trans = crashScene.transform.Find(PathToPlayerGO);
            Ashkatchap.AnimatorEvents.AnimatorEvent component = trans.GetComponent<Ashkatchap.AnimatorEvents.AnimatorEvent>();

            if (component != null)
            {
                RLog.Msg("AnimatorEvent found! Disable it..");
                component.enabled = false;

                RLog.Msg("AnimatorEvent disabled");

            }
        }

        /// <summary>
        /// Tree-crash variant: switches off three helicopter lights, the bad guy's lights and the
        /// helicopter reflection probe. Paths are relative to crashScene, so they carry no name
        /// prefix.
        /// </summary>
        private static void setTreeCrashLight()
        {
            string pointlight1 = "positionOffset/introTreeCrash_ANIM_main_helicopter/Chopper/rotateOffset/chopper_CST1/moveOffset/HelicopterAActorPosition/HelicopterA/Lighting";
            string pointlight2 = "positionOffset/introTreeCrash_ANIM_main_helicopter/Chopper/rotateOffset/chopper_CST1/moveOffset/HelicopterAActorPosition/HelicopterA/Point Light";
            string pointlight3 = "positionOffset/introTreeCrash_ANIM_main_helicopter/Chopper/rotateOffset/chopper_CST1/moveOffset/HelicopterAActorPosition/HelicopterA/Point Light (3)";

            GameObject PointLight1 = crashScene.transform.Find(pointlight1).gameObject;
            GameObject PointLight2 = crashScene.transform.Find(pointlight2).gameObject;
            GameObject PointLight3 = crashScene.transform.Find(pointlight3).gameObject;

            PointLight1.SetActive(false);
            PointLight2.SetActive(false);
            PointLight3.SetActive(false);

            GameObject reflectionGo = crashScene.transform.Find("positionOffset/introTreeCrash_ANIM_main_helicopter/Chopper/rotateOffset/chopper_CST1/moveOffset/HelicopterAActorPosition/HelicopterA/Render/Reflection Probe").gameObject;
            GameObject badGuyLight = crashScene.transform.Find("BadGuyBadGuyIntro/BadGuyLights").gameObject;
            badGuyLight.SetActive(false);

            reflectionGo.SetActive(false);
        }

        /// <summary>
        /// When the enableSoldierKelvin config entry is on, it hides RobbyHead and shows the head,
        /// sunglasses and mask children under the given path. When the entry is off, it returns at
        /// once.
        /// </summary>
        private static void setCrashRobby(string path)
        {
            if (!Config.ConfigClass.enableSoldierKelvin.Value) return;
            GameObject heliGo = GameObject.Find(path);
            if (heliGo != null)
            {
                heliGo.transform.Find("RobbyHead").gameObject.SetActive(false);
                heliGo.transform.Find("head").gameObject.SetActive(true);
                heliGo.transform.Find("sunglasses").gameObject.SetActive(true);
                heliGo.transform.Find("mask").gameObject.SetActive(true);
                return;
            }

            RLog.Error("Cant find Robby: " + path);
        }

        /// <summary>
        /// Snow-crash variant: the three area lights hang under moveOffset rather than under
        /// HelicopterA.
        /// </summary>
        private static void setSnowCrashLight()
        {

            string pointlight1 = "repositionScene/introSnowCrash_ANIM_helicopter/Chopper/rotateOffset/chopper_CST1/moveOffset/Area Light";
            string pointlight2 = "repositionScene/introSnowCrash_ANIM_helicopter/Chopper/rotateOffset/chopper_CST1/moveOffset/Area Light (1)";
            string pointlight3 = "repositionScene/introSnowCrash_ANIM_helicopter/Chopper/rotateOffset/chopper_CST1/moveOffset/Area Light (2)";

            GameObject PointLight1 = crashScene.transform.Find(pointlight1).gameObject;
            GameObject PointLight2 = crashScene.transform.Find(pointlight2).gameObject;
            GameObject PointLight3 = crashScene.transform.Find(pointlight3).gameObject;

            PointLight1.SetActive(false);
            PointLight2.SetActive(false);
            PointLight3.SetActive(false);

            GameObject badGuyLight = crashScene.transform.Find("BadGuyBadGuyIntro/BadGuyLights").gameObject;

            GameObject reflectionGo = crashScene.transform.Find("repositionScene/introSnowCrash_ANIM_helicopter/Chopper/rotateOffset/chopper_CST1/moveOffset/HelicopterAActorPosition/HelicopterA/Render/Reflection Probe").gameObject;

            badGuyLight.SetActive(false);
            reflectionGo.SetActive(false);
        }

        /// <summary>
        /// Ocean-crash variant: the first light is "Lighting" under Render, unlike the tree
        /// variant, where it sits directly under HelicopterA.
        /// </summary>
        private static void setOceanCrashLight()
        {
            string pointlight1 = "sceneReposition/introLakeCrash_ANIM_helicopter/Chopper/rotateOffset/chopper_CST1/moveOffset/HelicopterAActorPosition/HelicopterA/Render/Lighting";
            string pointlight2 = "sceneReposition/introLakeCrash_ANIM_helicopter/Chopper/rotateOffset/chopper_CST1/moveOffset/HelicopterAActorPosition/HelicopterA/Point Light";
            string pointlight3 = "sceneReposition/introLakeCrash_ANIM_helicopter/Chopper/rotateOffset/chopper_CST1/moveOffset/HelicopterAActorPosition/HelicopterA/Point Light (3)";

            GameObject PointLight2 = crashScene.transform.Find(pointlight2).gameObject;
            GameObject PointLight3 = crashScene.transform.Find(pointlight3).gameObject;

            GameObject PointLight1 = crashScene.transform.Find(pointlight1).gameObject;

            PointLight1.SetActive(false);
            PointLight2.SetActive(false);
            PointLight3.SetActive(false);

            GameObject badGuyLight = crashScene.transform.Find("BadGuyBadGuyIntro/BadGuyLights").gameObject;
            GameObject reflectionGo = crashScene.transform.Find("sceneReposition/introLakeCrash_ANIM_helicopter/Chopper/rotateOffset/chopper_CST1/moveOffset/HelicopterAActorPosition/HelicopterA/Render/Reflection Probe").gameObject;
            badGuyLight.SetActive(false);
            reflectionGo.SetActive(false);
        }

        /// <summary>
        /// Writes the same forced TimeOfDay used for the intro into crashScene's ForceTimeOfDay, so
        /// crashScene needs that component.
        /// </summary>
        private static void setNightTime()
        {
            // real ToD
            TimeOfDay tod = new TimeOfDay(0, 18, 0, 0, 0);
            ForceTimeOfDay forceTOD = crashScene.GetComponent<ForceTimeOfDay>();
            forceTOD._timeOfDay = tod;
        }

        /// <summary>
        /// Copies the player's MultiTool into shovelCopy and leaves it active at the scene root. It
        /// then clones that copy onto the intro HelicopterA at a fixed local pose, scaled 13 times
        /// to offset the helicopter's scale.
        /// </summary>
        private static void setupShovel()
        {
            GameObject multiTool = LocalPlayer.Transform.Find("InventorySystem/Visuals/TEMP/MultiTool").gameObject;

            if (multiTool != null)
            {


                shovelCopy = UnityEngine.Object.Instantiate(multiTool);
                shovelCopy.SetActive(true);


                // The path starts from the root object named "OpeningCutscene", unlike the other
                // paths in this class, which start from introScene or crashScene.
                Transform heliTrans = GameObject.Find("OpeningCutscene/RootObject/introCrash_ANIM_helicopters_extended/masterRotate/radiusOffset/largeSpinOffset/pathOffset/Chopper/rotateOffset/chopper_CST1/moveOffset/HelicopterAActorPosition/HelicopterA").transform;
                if (heliTrans != null)
                {
                    GameObject PropHelicopterAShovel = UnityEngine.Object.Instantiate(shovelCopy);

                    PropHelicopterAShovel.SetParent(heliTrans, false);
                    PropHelicopterAShovel.transform.localPosition = new Vector3(-6.5836f, -1.6327f, -5.1127f);
                    PropHelicopterAShovel.transform.localRotation = Quaternion.Euler(0f, 0f, 89.5558f);
                    PropHelicopterAShovel.transform.localScale = new Vector3(13f, 13f, 13f);
                }
                else
                {
                    RLog.Error($"Cant find HelicopterA at: {heliTrans}");
                }
            }
            else
            {
                RLog.Error($"Cant find MultiTool at: LocalPlayer/InventorySystem/Visuals/TEMP/MultiTool");
            }
        }


        /// <summary>
        /// Records the crash cutscene's name and the search flag together.
        /// </summary>
        private static void StartSearch(string go, bool s)
        {
            _goName = go;
            _startSearch = s;
        }

        public static bool isBolt;
        /// <summary>
        /// Name of the crash cutscene object chosen in OpeningCutsceneSetup.
        /// </summary>
        public static string _goName;
        /// <summary>
        /// Crash index copied from OpeningCutscene.GetCrashIndex; it selects the branch in
        /// ChangeCrashSpawn.
        /// </summary>
        public static int _searchIndex;






    }
}
