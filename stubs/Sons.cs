// Stand-in for Sons of the Forest's own types (and the FMODCustom and Ashkatchap.AnimatorEvents types it ships),
// which no registry serves. Not the game: only the fields RiseSpot sets and the methods it calls or patches,
// each doing what its name says to the stand-in's state.
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using Sons.Animation.PlayerControl;
using TheForest.Utils;
using UnityEngine;

namespace Sons.Cutscenes
{
    public class Cutscene : MonoBehaviour
    {
    }

    public static class CutsceneManager
    {
        public static Cutscene FindCutscene(string name) => GameObject.Find(name)?.GetComponent<Cutscene>();
    }

    public class OpeningCutscene : Cutscene
    {
        internal static int crashIndex;

        public GameObject[] _helicopterCrashCutscenes;
        public OpeningCutsceneAudio _introAudio;
        public Animator _pilotAnimator;

        // The crash chosen for this game
        public static int GetCrashIndex() => crashIndex;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void PostStartHook()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RaiseTheCurtain()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StartManoeuvre()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void TriggerBulletHitA()
        {
        }

        // The crash cutscene of this game's crash comes in
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void StartCrashSequence() => GameObject.Instantiate(_helicopterCrashCutscenes[GetCrashIndex()]);
    }

    public class OpeningCutsceneAudio
    {
        public FMODCustom.EventEmitter _stingEmitter;
    }

    public class CrashCutsceneBase : Cutscene
    {
        public Transform _playerSpawnLocation;
        public bool _hideHelicopterActor = true;
        public float _badGuyIntroKnockoutTime = 5f;
        public Coroutine _crashWakeUpCoroutine;

        // The player wakes up where the cutscene spawns him
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CrashWakeUpFinalize() => LocalPlayer.Transform.position = _playerSpawnLocation.position;
    }

    public class HelicopterTreeCrashCutscene : CrashCutsceneBase
    {
        public GameObject _crashedHelicopterGo;
    }

    public class HelicopterOceanCrashCutscene : CrashCutsceneBase
    {
    }

    public class HelicopterSnowCrashCutscene : CrashCutsceneBase
    {
    }

    public class GetToTheChopperCutscene : Cutscene
    {
        public GameObject _backpackRoot;
    }
}

namespace Sons.Environment
{
    public record struct TimeOfDay(int days, int hours, int minutes, int seconds, int milliseconds)
    {
        public override string ToString() => $"{hours:00}:{minutes:00}";
    }

    public class ForceTimeOfDay : MonoBehaviour
    {
        public TimeOfDay _timeOfDay;
    }
}

namespace Sons.Items.Core
{
    public class ItemRenderable : MonoBehaviour
    {
        // Nothing is rendered in the stand-in
        public void OnEnable()
        {
        }
    }
}

namespace Sons.Weapon
{
    public class FlareWeaponController : MonoBehaviour
    {
        // No sound plays in the stand-in
        public void StartSfx()
        {
        }
    }
}

namespace Sons.Utils
{
    public class GenericDistanceActivator : MonoBehaviour
    {
    }
}

namespace Sons.Animation.PlayerControl
{
    public class PlayerAnimControl : MonoBehaviour
    {
        public GameObject _standUpEmergencyPackProp;
        public GameObject _standUpInventoryWrapProp;

        public bool StoodUp { get; private set; }

        public void StandUpFromCrash(int variant) => StoodUp = true;
    }
}

namespace TheForest
{
    public class DebugConsole
    {
        public static DebugConsole Instance { get; internal set; }

        public float CurrentTime { get; private set; } = 8f;

        public bool TrySetTimeOfDay(string time)
        {
            bool valid = float.TryParse(time, NumberStyles.Float, CultureInfo.InvariantCulture, out float hour);
            if (valid)
            {
                CurrentTime = hour;
            }
            return valid;
        }

        public void _additem(string itemId) => LocalPlayer.Inventory.Add(int.Parse(itemId));

        public void _removeitem(string itemId) => LocalPlayer.Inventory.Remove(int.Parse(itemId));
    }

    public class HudGui
    {
        public static HudGui _instance;

        public readonly List<string> Messages = new List<string>();

        public void DisplayGeneralMessage(string message, float duration, ItemUiData data)
        {
            Messages.Add(message);
            System.Console.WriteLine("[HUD] " + message);
        }
    }

    public class ItemUiData
    {
        public Sprite _icon;
        public Sprite _outlineIcon;
    }
}

namespace TheForest.Utils
{
    public static class LocalPlayer
    {
        // Set only in a multiplayer game
        public static GameObject Entity { get; internal set; }
        public static Transform Transform { get; internal set; }
        public static PlayerAnimControl AnimControl { get; internal set; }
        public static Vitals Vitals { get; internal set; }
        public static List<int> Inventory { get; internal set; }
    }

    public class Vitals
    {
        public LungBreathing LungBreathing { get; } = new LungBreathing();
    }

    public class LungBreathing
    {
        public float CurrentLungAir { get; set; } = 100f;
    }
}

namespace TheForest.World
{
    public class WeatherSystem : MonoBehaviour
    {
        public int LightningStrikes { get; private set; }

        public void PlayLightningStrike(Transform target, bool playSound) => LightningStrikes++;
    }
}

namespace FMODCustom
{
    public class Channel
    {
    }

    public class EventEmitter
    {
        public float Volume { get; private set; } = 1f;

        public void SetVolume(float volume) => Volume = volume;
    }
}

namespace Ashkatchap.AnimatorEvents
{
    public class AnimatorEvent : MonoBehaviour
    {
    }
}
