/*
 * These coroutines check and refresh the tile placers around the ends of a chain of tiles, using
 * which child placer colliders are disabled. CheckPlacers briefly hides this placer and the placed
 * tile's collider. For a non-double tile it counts disabled child colliders and asks GameInfo to
 * rearrange the chain at exactly five; for a double it spawns a circuit checker.
 * ResetAdjacentTiles turns the nested pip colliders back on. CheckAdjacentTiles attaches
 * short-lived frozen Rigidbody and TilePlacerEnabler components to both end placers, then recounts
 * disabled colliders.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlacerInfo : MonoBehaviour 
{
	public int pipData;
	public int firstUpper;
	public int firstLower;
	public Transform circuitChecherPosition;
	public GameObject circuitChecher;
	public GameObject tilePlacerEnabler;

	/// <summary>
	/// A placer named "First" skips the hiding and both waits and goes straight to
	/// ResetAdjacentTiles; any other placer runs for about twice waitTime.
	/// </summary>
	public IEnumerator CheckPlacers( bool isDouble, GameObject tile, float waitTime ) 
	{
		int numOfCollidersDissabled = 0;

		if (transform.name != "First") 
		{
			gameObject.SetActive (false);
			tile.GetComponent<Collider>().enabled = false;

			yield return new WaitForSeconds (waitTime);

			// Equal upper and lower values mark a double tile, which spawns the checker instead of
			// being counted, so numOfCollidersDissabled stays 0 for doubles.
			if (tile.GetComponent<TileInfo> ().upperValue != tile.GetComponent<TileInfo> ().lowerValue) 
			{
				foreach (Transform placer in transform)
				{
					// Children without a Collider, and those named "Main" or "UpAux", are never
					// counted.
					if (placer.GetComponent<Collider> () && placer.name != "Main" && placer.name != "UpAux" && !placer.GetComponent<Collider> ().enabled) 
					{
						numOfCollidersDissabled++;
					}
				}
			} 
			else 
			{
				Instantiate (circuitChecher, circuitChecherPosition.position, circuitChecherPosition.rotation);
			}

			// Only exactly five triggers a rearrange: four or six disabled colliders do nothing.
			if (numOfCollidersDissabled == 5) 
			{
				GameInfo GI = Camera.main.GetComponent<GameInfo> ();
				GI.RearrangeChain ();
			}

			yield return new WaitForSeconds (waitTime);

			// The placer and the tile's collider are restored only after the second wait.
			gameObject.SetActive (true);
			tile.GetComponent<Collider> ().enabled = true;
		}

		ResetAdjacentTiles (tile);
	}

	/// <summary>
	/// Non-double tiles only; each qualifying child needs a first child whose own children all
	/// carry a Collider, or GetChild and the enable call fail.
	/// </summary>
	public void ResetAdjacentTiles (GameObject tile)
	{
		if (tile.GetComponent<TileInfo> ().upperValue != tile.GetComponent<TileInfo> ().lowerValue) 
		{
			foreach (Transform pip in gameObject.transform) 
			{
				if (pip.GetComponent<Collider> () && pip.name != "Main" && pip.name != "UpAux")
				{
					foreach (Transform currentPip in pip.GetChild(0)) 
					{
						currentPip.GetComponent<Collider> ().enabled = true;
					}
				}
			}
		}
	}

	public IEnumerator CheckAdjacentTiles ()
	{
		int pip_1_Counter = 0;
		int pip_2_Counter = 0;

		GameInfo GI = Camera.main.GetComponent<GameInfo> ();
		PlayerContoller PC = Camera.main.GetComponent<PlayerContoller>();

		// Set to the first chain tile for "Tile Placer 1", the last for "Tile Placer 2", otherwise
		// left null.
		GameObject exceptTile = null;

		if (transform.name == "Tile Placer 1") 
		{
			exceptTile = GameInfo.chainList[0];
		}
		else if (transform.name == "Tile Placer 2")
		{
			exceptTile = GameInfo.chainList[(GameInfo.chainList.Count - 1)];
		}

		yield return new WaitForSeconds (1.5f);

		foreach (Transform placer in PC.pipPlacer_1)
		{

			if (placer.GetComponent<Collider> () && placer.name != "Main" && placer.name != "UpAux")
			{
				if (!placer.GetComponent<Rigidbody> ()) 
				{
					placer.gameObject.AddComponent<Rigidbody> ();
				}
				// Gravity off and all constraints frozen keep the added body from moving the
				// placer.
				placer.GetComponent<Rigidbody>().useGravity = false;
				placer.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;

				if (!placer.GetComponent<TilePlacerEnabler>()) 
				{
					placer.gameObject.AddComponent<TilePlacerEnabler>();
				}
					placer.GetComponent<TilePlacerEnabler>().exceptTile = exceptTile;

				// Both added components are removed after 0.25 s, so the enabler acts only within
				// that window.
				Destroy (placer.GetComponent<Rigidbody> (), 0.25f);
				Destroy (placer.GetComponent<TilePlacerEnabler> (), 0.25f);
			}
		}

		foreach (Transform placer in PC.pipPlacer_2)
		{

			if (placer.GetComponent<Collider> () && placer.name != "Main" && placer.name != "UpAux")
			{
				if (!placer.GetComponent<Rigidbody> ()) 
				{
					placer.gameObject.AddComponent<Rigidbody> ();
				}
				placer.GetComponent<Rigidbody>().useGravity = false;
				placer.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;

				if (!placer.GetComponent<TilePlacerEnabler>()) 
				{
					placer.gameObject.AddComponent<TilePlacerEnabler>();
				}
				placer.GetComponent<TilePlacerEnabler>().exceptTile = exceptTile;

				Destroy (placer.GetComponent<Rigidbody> (), 0.25f);
				Destroy (placer.GetComponent<TilePlacerEnabler> (), 0.25f);
			}
		}

		// Waits past the 0.25 s removal before reading collider states.
		yield return new WaitForSeconds (0.5f);

		foreach (Transform placer in PC.pipPlacer_1)
		{
			// Counts only while the first chain tile is not a double; chainList must be non-empty
			// here.
			if (placer.GetComponent<Collider>() && placer.name != "Main" && placer.name != "UpAux" && !placer.GetComponent<Collider>().enabled && GameInfo.chainList[0].GetComponent<TileInfo>().upperValue != GameInfo.chainList[0].GetComponent<TileInfo>().lowerValue) 
			{
				pip_1_Counter++;

				// The check runs only as the count rises, so RearrangeChain fires once, when it
				// reaches 5.
				if (pip_1_Counter == 5) 
				{
					GI.RearrangeChain();
				}
			}
		}

		// Same count for the chain's last tile, so one run can call RearrangeChain twice.
		foreach (Transform placer in PC.pipPlacer_2)
		{
			if (placer.GetComponent<Collider>() && placer.name != "Main" && placer.name != "UpAux" && !placer.GetComponent<Collider>().enabled && GameInfo.chainList[GameInfo.chainList.Count - 1].GetComponent<TileInfo>().upperValue != GameInfo.chainList[GameInfo.chainList.Count - 1].GetComponent<TileInfo>().lowerValue) 
			{
				pip_2_Counter++;

				if (pip_2_Counter == 5) 
				{
					GI.RearrangeChain();
				}
			}
		}
	}
}
