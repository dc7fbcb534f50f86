using UnityEngine;

public class GUISettingss : MonoBehaviour {

	public static bool onlinemode;
	// One flag a seat: true when a person takes it.
	public static bool[] players = { true, true, true, true };
	public static float volumeFX = 1f;
	public static bool isOrderClockwise;
}
