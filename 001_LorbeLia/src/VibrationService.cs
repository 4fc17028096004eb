/*
 * Vibrates the handheld device only when the local vibration setting is on, and reports whether
 * the hardware supports vibration at all.
 */
using UnityEngine;

public class VibrationService : ServiceSingleton<VibrationService>
{
    public void Vibrate()
    {
        if( IsVibrateEnabled )
        {
            Handheld.Vibrate();
        }
    }

    public bool IsVibratePossible
    {
        get
        {
            return SystemInfo.supportsVibration;
        }
    }

    public bool IsVibrateEnabled
    {
        get
        {
            return Singleton<LocalSettings>.HasInstance() && Singleton<LocalSettings>.Instance.Vibration;
        }
        set
        {
            // Unlike the getter, the setter needs LocalSettings to exist. Switching the setting
            // from off to on vibrates once.
            if( Singleton<LocalSettings>.Instance.Vibration != value )
            {
                Singleton<LocalSettings>.Instance.Vibration = value;
                if( value )
                {
                    Vibrate();
                }
            }
        }
    }
}
