/*
 * Holds a shared navigation flag that Table resets and a test reads.
 */
using UnityEngine;

public class GUINavegation : MonoBehaviour {

	public static bool showNavigation;
}
