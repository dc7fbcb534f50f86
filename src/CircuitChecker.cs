/*
 * Destroys itself half a second after Start; any collider named Tile entering it first makes
 * GameInfo rearrange the chain.
 */
using UnityEngine;

public class CircuitChecker : MonoBehaviour {
	
	// Use this for initialization
	void Start () {

		Destroy(gameObject, 0.5f);

	}
	
	void OnTriggerEnter(Collider other) {
		if (other.name == "Tile") {
			GameInfo gameInfo = Camera.main.GetComponent<GameInfo> ();
			gameInfo.RearrangeChain ();
		}
	}
	
}
