/*
 * Maps the device to an AndroidGeneration value in Awake, reading the manufacturer and model
 * through the Java bridge. The result goes into a static field shared by every instance.
 */
using UnityEngine;
using System;

public class AndroidSettings : MonoBehaviour
{
	public static AndroidGeneration generation;
	/// <summary>
	/// Values are grouped by manufacturer in blocks starting at 0, 100, 200, 300 and 500, and each
	/// block's members count up from its base.
	/// </summary>
	public enum AndroidGeneration {
		// Acer
		Acer_BeTouchE400,
		Acer_LiquidA1,
		Acer_LiquidE,
		Acer_LiquidEFerrari,
		Acer_LiquidMetal,
		Acer_LiquidGlow,
		Acer_AcerStreamS110,
		Acer_Unknown,
		
		// Archos
		Archos_Unknown = 100,

		// Asus
		Asus_PadPhone = 200,
		Asus_PadPhone2,
		Asus_PadPhoneUnknown,
		
		// BN
		BN_NookColor = 300,
		BN_NookTablet,
		BN_NookHD,
		BN_NookHDPlus,
		BN_NookUnknown,

		// HTC
		HTC_OneV = 500,
		HTC_OneS,
		HTC_OneX,
		HTC_OneXL,
		HTC_OnePlus,
		HTC_One,
		HTC_OneM8,
		HTC_OneMini,
		HTC_NexusOne,
		HTC_Dream,
		HTC_Magic,
		HTC_Legend,
		HTC_Hero,
		HTC_G2Touch,
		HTC_DroidEris,
		HTC_Desire,
		HTC_DesireHD,
		HTC_DesireZ,
		HTC_DesireS,
		HTC_DesireC,
		HTC_DesireV,
		HTC_Inspire4G,
		HTC_IncredibleS,
		HTC_Sensation,
		HTC_SensationXE,
		HTC_SensationXL,
		HTC_Evo3D,
		HTC_Amaze4G,
		HTC_Vivid,
		HTC_Rezound,
		HTC_Explorer,
		HTC_Evo4GLTE,
		HTC_Butterfly,
		HTC_DroidDna,
		HTC_JButterfly,
		HTC_WildfireS,
		HTC_Unknown,
	}
	void Awake ()
	{
		String manufacturer = GetNativeObject<string> ("android.os.Build", "MANUFACTURER");
		String model = GetNativeObject<string> ("android.os.Build", "MODEL");

		// Only an exact "Acer" manufacturer string sets a value, and it maps every Acer model to
		// Acer_Unknown. Otherwise generation keeps its previous value, which is Acer_BeTouchE400
		// (enum value 0) if it was never set.
		if (manufacturer == "Acer") {
			generation = AndroidGeneration.Acer_Unknown;
		}

		else if (manufacturer == "Samsung" && model == "GalaxyS3") {

		}

	}
	/// <summary>
	/// Instantiates the named Java class and reads one of its static fields as T.
	/// </summary>
	public T GetNativeObject<T>(string _AndroidClass, string _StringName)
	{
		AndroidJavaObject obj = new AndroidJavaObject(_AndroidClass);
		
		return obj.GetStatic<T> (_StringName);
	}
}
