/*
 * Helper routines that rework game scenes by cloning, reparenting, showing or hiding objects found
 * by their hierarchy paths. The intro-scene helpers start from Utility.introScene and the long
 * HelicopterA path under it, so that field must be set before they run. The crash-scene helpers
 * rely on Utility.crashScene, Utility.laptop, Utility.shovelCopy and Utility.RiseSpotSpawns in the
 * same way. Cutscene objects are looked up by name through CutsceneManager. setAfterlife changes
 * the player's animation, stats, inventory and HUD after the crash.
 */
using System;
using UnityEngine;
using Sons.Animation.PlayerControl;
using Sons.Cutscenes;
using Sons.Utils;
using SonsSdk;
using TheForest;
using TheForest.Utils;
using TheForest.World;
using RedLoader;

namespace RiseSpot
{
    class RiseAdd
    {
        private static void setupMusicPlayer()
        {
        }
        /// <summary>
        /// Instantiates the NewCrashFX prefab and parents it under the object named crashTransform.
        /// It then adds a copy of the heatDistortionR object at the prefab's local origin and moves
        /// the prefab to a fixed local offset. If either lookup fails, the method logs an error
        /// naming the missing transform.
        /// </summary>
        public static void copyFireFlicker(string crashTransform, string heatDistortionR)
        {
            GameObject firecopy = GameObject.Instantiate(Mod.customStuff.newcrashfxPrefab);

            // Set the parent of firecopy
            Transform trans1 = GameObject.Find(crashTransform)?.transform;
            if (trans1 != null)
            {
                firecopy.SetParent(trans1, false);

                Transform trans2 = GameObject.Find(heatDistortionR)?.transform;
                if (trans2 != null)
                {
                    GameObject heatdistortionCopy = GameObject.Instantiate(trans2.gameObject);
                    heatdistortionCopy.SetParent(firecopy.transform, false);
                    heatdistortionCopy.transform.localPosition = Vector3.zero;
                    // This fixed offset is applied only when the heat distortion source was found,
                    // and it is measured in the crash transform's local space.
                    firecopy.transform.localPosition = new Vector3(5.1091f, -9.8455f, -0.4436f);
                }
                else
                {
                    RLog.Error("[copyFireFlicker] trans2 is NULL!");
                }
            }
            else
            {
                RLog.Error("[copyFireFlicker] trans1 is NULL!");
            }
        }
        /// <summary>
        /// Clones the TreeCrashTacticool body from the crashed helicopter of the
        /// HelicopterTreeCrashCutscene, swaps its head variant and hangs copies of pickup prefabs
        /// 379 and 589 under its GEO node. It then drops the clone at a random point near
        /// spawnLocation. If the cutscene or its component is missing, it only logs.
        /// </summary>
        public static void CopyAndPlaceDeadTacticool(Transform spawnLocation)
        {
            float radius = 1f;
            Sons.Cutscenes.Cutscene cutscene_ = CutsceneManager.FindCutscene("HelicopterTreeCrashCutscene");
            if (cutscene_ != null)
            {
                var TreeCrashComp = cutscene_.gameObject.GetComponent<Sons.Cutscenes.HelicopterTreeCrashCutscene>();
                if (TreeCrashComp != null)
                {
                    // Random vector near spawn position
                    Vector2 randomLocalPos = UnityEngine.Random.insideUnitCircle * radius;
                    // insideUnitCircle returns a 2D point of length at most 1, and here radius is
                    // 1. The point is mapped onto X and Z, so a sample of (0.3, -0.5) becomes an
                    // offset of (0.3, 0, -0.5), and the spawn height is unchanged.
                    Vector3 globalPos = new Vector3(randomLocalPos.x, 0f, randomLocalPos.y) + spawnLocation.position;

                    //Tacticool functions
                    GameObject heli = TreeCrashComp._crashedHelicopterGo;
                    GameObject item = heli.transform.Find("TreeCrashTacticool").gameObject;
                    // The component is disabled on the original inside the crashed helicopter
                    // before cloning, so the clone is created with it already disabled.
                    item.GetComponent<GenericDistanceActivator>().enabled = false; // stop default script

                    GameObject itemClone = GameObject.Instantiate(item);
                    itemClone.SetName("RiseSpotAxeTactiCool");

                    GameObject headVariants = itemClone.transform.Find("GEO/HeadVariants").gameObject;
                    // Only these two head children are toggled; any other variants keep the state
                    // they had on the original.
                    headVariants.transform.Find("CaucasianMask").gameObject.SetActive(false);
                    headVariants.transform.Find("BlackA").gameObject.SetActive(true);

                    GameObject balaclava = SonsSdk.ItemTools.GetPickupPrefab(379).gameObject; // Balaclava ID
                    GameObject balaclava_copy = GameObject.Instantiate(balaclava);
                    balaclava_copy.SetParent(itemClone.transform.Find("GEO"), false);
                    // These offsets and the rotation below are local to the GEO node, so the
                    // accessories follow the body wherever it is placed.
                    balaclava_copy.transform.localPosition = new Vector3(0.7109f, 0.2236f, -0.1436f);

                    GameObject glasses = SonsSdk.ItemTools.GetPickupPrefab(589).gameObject; // Glasses ID
                    GameObject glasses_copy = GameObject.Instantiate(glasses);
                    glasses_copy.SetParent(itemClone.transform.Find("GEO"), false);
                    glasses_copy.transform.localPosition = new Vector3(0.4000f, 0.1000f, 0.7036f);
                    glasses_copy.transform.localRotation = Quaternion.Euler(88.5950f, 109.8891f, 3.8092f);

                    // The clone was instantiated without a parent, so this world position is
                    // applied to it directly.
                    itemClone.transform.position = globalPos;
                }
                else
                {
                    RLog.Error("[CopyAndPlaceDeadTacticool] TreeCrashComp is NULL!");
                }
            }
            else
            {
                RLog.Error("[CopyAndPlaceDeadTacticool] TreeCrash is NULL!");
            }
        }
        public static void ChangeRobbyClothing()
        {
        }

        // Create GameObject that will be used as a spawn position for the laptop
        public static void CreateSpawn(string name, float posX, float posY, float posZ)
        {
            // Get X Y Z position
            Vector3 position = new Vector3(posX, posY, posZ);

            // The empty object is only a marker whose transform serves as a spawn location.
            GameObject go = new GameObject(name);
            go.transform.position = position;

            // Each marker is recorded in Utility.spawnList and grouped under
            // Utility.RiseSpotSpawns, which must already exist when this runs.
            Utility.spawnList.Add(go);
            go.SetParent(Utility.RiseSpotSpawns.transform, false);

            RLog.Msg($"Created {name} at -> X: {posX}, Y: {posY}, Z: {posZ}");
        }
        /// <summary>
        /// Moves the shared Utility.shovelCopy under the object at path, sets the given local
        /// position, and applies a fixed rotation about Z and a uniform scale of 13. The path must
        /// exist, because the Find result is used directly.
        /// </summary>
        public static void setupCrashShovel(string path, float X, float Y, float Z)
        {
            RLog.Msg(path);
            Transform transform = GameObject.Find(path).transform;
            Utility.shovelCopy.SetParent(transform, false);
            Utility.shovelCopy.transform.localPosition = new Vector3(X, Y, Z);
            Utility.shovelCopy.transform.localRotation = Quaternion.Euler(0f, 0f, 89.5558f);
            Utility.shovelCopy.transform.localScale = new Vector3(13.0f, 13.0f, 13.0f);
        }
        /// <summary>
        /// Finds the WeatherSystem by its scene path and plays one lightning strike; if the object
        /// or component is missing, it only logs.
        /// </summary>
        public static void doStrike()
        {
            WeatherSystem weatherSys = GameObject.Find("Atmosphere/WeatherSystem")?.GetComponent<WeatherSystem>();
            if (weatherSys != null)
            {
                weatherSys.PlayLightningStrike(null, true);
            }
            else
            {
                RLog.Error("Cant find WeatherSystem at: Atmosphere/WeatherSystem");
            }
        }
        /// <summary>
        /// Turns off the intro helicopter's Lighting group and turns on its two point lights. It
        /// stores the lights in Utility.introLight2 and introLight3, and their Light components in
        /// introLightComp1 and introLightComp2.
        /// </summary>
        public static void setIntroLight()
        {
            string lightingPath = "RootObject/introCrash_ANIM_helicopters_extended/masterRotate/radiusOffset/largeSpinOffset/pathOffset/Chopper/rotateOffset/chopper_CST1/moveOffset/HelicopterAActorPosition/HelicopterA/Lighting";
            string pointLight3Path = "RootObject/introCrash_ANIM_helicopters_extended/masterRotate/radiusOffset/largeSpinOffset/pathOffset/Chopper/rotateOffset/chopper_CST1/moveOffset/HelicopterAActorPosition/HelicopterA/Point Light (3)";
            string pointLightPath = "RootObject/introCrash_ANIM_helicopters_extended/masterRotate/radiusOffset/largeSpinOffset/pathOffset/Chopper/rotateOffset/chopper_CST1/moveOffset/HelicopterAActorPosition/HelicopterA/Point Light";

            GameObject lighting = Utility.introScene.transform.Find(lightingPath).gameObject;
            GameObject pointLight3 = Utility.introScene.transform.Find(pointLight3Path).gameObject;
            GameObject pointLight = Utility.introScene.transform.Find(pointLightPath).gameObject;
            lighting.SetActive(false);
            pointLight3.SetActive(true);
            pointLight.SetActive(true);
            Utility.introLight2 = pointLight3;
            Utility.introLight3 = pointLight;

            // Both lights get the same RGBA colour, but only the first one also gets a new
            // intensity of 6570; the second keeps its own.
            Color newCol = new Color(0.6353f, 1.0f, 0.8395f, 1.0f);
            Utility.introLightComp1 = Utility.introLight2.GetComponent<Light>();
            Utility.introLightComp2 = Utility.introLight3.GetComponent<Light>();
            Utility.introLightComp1.color = newCol;
            Utility.introLightComp1.intensity = 6570;
            Utility.introLightComp2.color = newCol;
        }
        /// <summary>
        /// Plays the crash stand-up, hides two props carried on the body, empties the player's lung
        /// air, and swaps one inventory item for another through debug console commands. It then
        /// shows two HUD messages, each with an icon from ItemTools.GetIcon.
        /// </summary>
        public static void setAfterlife()
        {
            ItemUiData data = new ItemUiData();
            // GetIcon returns a pair; Item1 fills the plain icon and Item2 the outline icon.
            data._icon = ItemTools.GetIcon(430).Item1; //riseSpotPickup icon
            data._outlineIcon = ItemTools.GetIcon(430).Item2; //riseSpotPickup icon

            ItemUiData data2 = new ItemUiData();
            data2._icon = ItemTools.GetIcon(412).Item1; // GPSTRACKER
            data2._outlineIcon = ItemTools.GetIcon(412).Item2; // GPSTRACKER

            // The stand-up is started first, and the two props are then hidden through
            // AnimControl's fields.
            LocalPlayer.AnimControl.StandUpFromCrash(0);

            LocalPlayer.AnimControl._standUpEmergencyPackProp.SetActive(false); // Hide emergency pack from body
            LocalPlayer.AnimControl._standUpInventoryWrapProp.SetActive(false); // Hide wrap from body

            // Setup stats
            LocalPlayer.Vitals.LungBreathing.CurrentLungAir = 0;

            // Setup inventory
            DebugConsole.Instance._removeitem("483"); // (EMERGENCYPACK CRASH)
            // The debug console commands take item ids as strings.
            DebugConsole.Instance._additem("413"); // (TEDDY USELESS)

            // Display hud message
            HudGui._instance.DisplayGeneralMessage("You've been kidnapped and haven't found your emergency pack... Good luck", 20f, data);
            // Each message is shown with a 20-second duration and its own ItemUiData icon; the
            // second one uses colour markup in its text.
            HudGui._instance.DisplayGeneralMessage("<color=red>Find the GPSTRACKER</color>", 20f, data2);
            RLog.Msg("Good Luck :)");
        }
        /// <summary>
        /// Instantiates the pickup prefab for itemID at a world position with the given Euler
        /// rotation. For example, Mod.OnGameStart passes item 412 at (378.3884, 444.7205,
        /// -663.9755) with an X rotation of 270.
        /// </summary>
        public static void spawnpickup(int itemID, float posX, float posY, float posZ, float rotX, float rotY, float rotZ)
        {
            GameObject pickup = SonsSdk.ItemTools.GetPickupPrefab(itemID).gameObject; // ItemID
            GameObject pickupCopy = GameObject.Instantiate(pickup);

            pickupCopy.transform.position = new Vector3(posX, posY, posZ);
            // The copy has no parent, so setting localRotation here also sets its world rotation.
            pickupCopy.transform.localRotation = Quaternion.Euler(rotX, rotY, rotZ);

            RLog.Msg($"Spawned Pickup at: {pickupCopy.transform.position}/{pickupCopy.transform.localRotation}");
        }
        /// <summary>
        /// Copies the Trails object from the tail explosion of the boss intro chopper and attaches
        /// it at the origin of the intro HelicopterA at half scale. The copy is stored, inactive,
        /// in Utility.fireCopy.
        /// </summary>
        public static void setupSmallFire()
        {
            Sons.Cutscenes.Cutscene cutscene_ = CutsceneManager.FindCutscene("BossMutantIntroSceneSetup");
            // The FindCutscene result is used without a check, so the BossMutantIntroSceneSetup
            // cutscene must be present.
            GameObject bossIntro = cutscene_.gameObject;

            GameObject flash = bossIntro.transform.Find("BossMutantChopperB/Root/TailExplosion/MolotovExplosion/FireBall/Trails").gameObject;
            Utility.fireCopy = GameObject.Instantiate(flash);

            Transform introset = Utility.introScene.transform.Find("RootObject/introCrash_ANIM_helicopters_extended/masterRotate/radiusOffset/largeSpinOffset/pathOffset/Chopper/rotateOffset/chopper_CST1/moveOffset/HelicopterAActorPosition/HelicopterA");
            Utility.fireCopy.SetParent(introset, false);
            Utility.fireCopy.transform.localPosition = Vector3.zero;
            Utility.fireCopy.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            Utility.fireCopy.SetActive(false);
        }
        public static void setupRobby()
        {
            // With the enableSoldierKelvin setting off, the intro soldier is left untouched.
            if (!Config.ConfigClass.enableSoldierKelvin.Value) return;
            GameObject robby = Utility.introScene.transform.Find("RootObject/introCrash_ANIM_helicopters_extended/masterRotate/radiusOffset/largeSpinOffset/pathOffset/Chopper/rotateOffset/chopper_CST1/moveOffset/Tacti2ActorPosition/RobbyCutScene/TacticalSoldier/GEO").gameObject;
            // Hides RobbyHead and shows the head, sunglasses and mask children under the soldier's
            // GEO node.
            robby.transform.Find("RobbyHead").gameObject.SetActive(false);
            robby.transform.Find("head").gameObject.SetActive(true);
            robby.transform.Find("sunglasses").gameObject.SetActive(true);
            robby.transform.Find("mask").gameObject.SetActive(true);
        }
        /// <summary>
        /// Copies Root/Backpack from the GetToTheChopper cutscene and places the copy inside the
        /// intro HelicopterA with a fixed offset, a fixed rotation and a uniform scale of 12. It
        /// also switches off the copy's BackpackToArtifactLightning child. If the cutscene or its
        /// component is missing, it only logs.
        /// </summary>
        public static void setupBackpack()
        {
            // Get the BackpackPackage object from GetToTheChopperCutsceneSceneSetup
            Sons.Cutscenes.Cutscene cutscene_ = CutsceneManager.FindCutscene("GetToTheChopperCutsceneSceneSetup");
            if (cutscene_ != null)
            {
                RLog.Msg("GetToTheChopperCutscene found!");
                var chopperCutscene = cutscene_.gameObject.GetComponent<GetToTheChopperCutscene>();
                if (chopperCutscene != null)
                {
                    RLog.Msg("Found GetToTheChopperCutscene comp");
                    GameObject backpack = chopperCutscene._backpackRoot.transform.Find("Root/Backpack").gameObject;
                    GameObject backpackCopy = GameObject.Instantiate(backpack);

                    Transform introset = Utility.introScene.transform.Find("RootObject/introCrash_ANIM_helicopters_extended/masterRotate/radiusOffset/largeSpinOffset/pathOffset/Chopper/rotateOffset/chopper_CST1/moveOffset/HelicopterAActorPosition/HelicopterA");
                    backpackCopy.SetParent(introset, false);

                    // The copy is activated explicitly so it is visible inside the intro
                    // helicopter whatever the active state of the source.
                    backpackCopy.SetActive(true);
                    backpackCopy.transform.localPosition = new Vector3(-5.3709f, -9.7564f, -6.0345f);
                    backpackCopy.transform.localRotation = Quaternion.Euler(270f, 180f, 0f);
                    backpackCopy.transform.localScale = new Vector3(12f, 12f, 12f);
                    GameObject backpackArtifactLightning = backpackCopy.transform.Find("Backpack/BackpackToArtifactLightning").gameObject;
                    backpackArtifactLightning.SetActive(false);
                }
                else
                {
                    RLog.Error("Cant find GetToTheChopperCutscene comp!");
                }
            }
            else
            {
                RLog.Error("GetToTheChopperCutscene not found!");
            }
        }
        /// <summary>
        /// Moves the existing intro ShotgunModel to a fixed local offset and a uniform scale of 12;
        /// no copy is made, so the intro object itself changes.
        /// </summary>
        public static void setupShotgun()
        {
            GameObject introShotgun = Utility.introScene.transform.Find("RootObject/introCrash_ANIM_helicopters_extended/masterRotate/radiusOffset/largeSpinOffset/pathOffset/Chopper/rotateOffset/chopper_CST1/moveOffset/HelicopterAActorPosition/HelicopterA/ShotgunModel").gameObject;
            introShotgun.transform.localPosition = new Vector3(-5.8836f, -11.6746f, -0.5655f);
            introShotgun.transform.localScale = new Vector3(12f, 12f, 12f);
        }
        /// <summary>
        /// Places the shared Utility.laptop at a random point within 2 units horizontally of
        /// spawnLocation and resets its scale to 1. It turns on both MusicPlayer children and hides
        /// LaptopIntroScreens.
        /// </summary>
        public static void setupWakeupLaptop(Transform spawnLocation)
        {
            float radius = 2f;
            // Utility.crashScene must already be assigned, which Mod.Update does once the
            // crash-scene clone is found. The BadGuyBadGuyIntro child is checked only for
            // presence.
            GameObject badGuy = Utility.crashScene.transform.Find("BadGuyBadGuyIntro")?.gameObject;

            if (badGuy != null && Utility.laptop != null)
            {
                // Random vector near spawn position
                Vector2 randomLocalPos = UnityEngine.Random.insideUnitCircle * radius;
                // With radius 2, a unit-circle sample of (0.5, 0.5) becomes (1, 0, 1). The laptop
                // then lands 1 unit along X and Z from spawnLocation at the same height.
                Vector3 globalPos = new Vector3(randomLocalPos.x, 0f, randomLocalPos.y) + spawnLocation.position;

                Utility.laptop.transform.position = globalPos;
                // The scale is reset to one so the laptop appears at its normal size at the new
                // spot.
                Utility.laptop.transform.localScale = Vector3.one;
                Utility.laptop.transform.Find("Display_Laptop 1/LaptopB/MusicPlayer").gameObject.SetActive(true);
                Utility.laptop.transform.Find("Display_Laptop 1/LaptopB/MusicPlayer (1)").gameObject.SetActive(true);
                Utility.laptop.transform.Find("Display_Laptop 1/LaptopB/LaptopIntroScreens").gameObject.SetActive(false);
            }
            else
            {
                RLog.Error($"Can't find BadGuy or Laptop: {badGuy} / {Utility.laptop}");
            }
        }
    }
}
