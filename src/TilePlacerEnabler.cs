using UnityEngine;

// Frees a placer's spot, then takes it when the spot touches a tile other than the end tile.
public class TilePlacerEnabler : MonoBehaviour {

	public GameObject exceptTile;

	void Start () {
		GetComponent<Collider>().enabled = true;
	}

	void OnTriggerEnter(Collider other) {
		if (other.name == "Tile" && other.gameObject != exceptTile) {
			GetComponent<Collider>().enabled = false;
		}
	}
}
