using UnityEngine;
using SolrotixUtils;

namespace AlneNo.Vibrations
{
    /// <summary>
    /// Vibration switch and pulses: the switch is kept in the player's preferences, a pulse goes to
    /// Handheld.Vibrate.
    /// </summary>
    public class VibrationController : SingletonMonoBehaviour<VibrationController>
    {
        private const string KEY_CAN_VIBRATE = "_can_vibrate";

        public bool canVibrate = true;

        private void Awake()
        {
            Init();
        }

        /// <summary>Reads the switch; a missing key counts as on.</summary>
        public void Init()
        {
            canVibrate = PlayerPrefs.GetInt(KEY_CAN_VIBRATE, 1) == 1;
        }

        public void SetVibrate(bool open)
        {
            canVibrate = open;
            PlayerPrefs.SetInt(KEY_CAN_VIBRATE, open ? 1 : 0);
        }

        public void Haptic(HapticTypes type)
        {
            if (canVibrate)
            {
                Handheld.Vibrate();
            }
        }

        public void Impact()
        {
            Haptic(HapticTypes.MediumImpact);
        }
    }
}
