using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Linq;

public class GameInfo : MonoBehaviour {

	// The chain on the table: its first end at 0, its last at the end.
	public static List<GameObject> chainList = new List<GameObject>();
	public List<GameObject> tileBag = new List<GameObject>();
	public int numberOfPlayers;
	public bool endGame;
	public int winner;

	const string saveFile = "ChainAndRacks.txt";
	const int rowLength = 7;
	const float tileLength = 2f;

	public Transform Rack(int seat){
		return transform.Find("Player "+(seat+1)).GetChild(0);
	}

	static int Pips(Transform tile){
		TileInfo tileInfo = tile.GetComponent<TileInfo>();
		return tileInfo.upperValue + tileInfo.lowerValue;
	}

	public static string Tiles(IEnumerable<Transform> tiles){
		return string.Join(" ", tiles.Select(t => t.GetComponent<TileInfo>().upperValue+"-"+t.GetComponent<TileInfo>().lowerValue));
	}

	public void AddTile(int index){
		GameObject tile = tileBag[index];
		tileBag.RemoveAt(index);
		tile.transform.SetParent(Rack(GetComponent<PlayerContoller>().currentPlayer));
	}

	public void SaveChainAndRacks(){
		List<string> lines = new List<string>();
		lines.Add(Tiles(chainList.Select(g => g.transform)));
		for (int i = 0; i < numberOfPlayers; i++) {
			lines.Add(Tiles(Rack(i).Cast<Transform>()));
		}
		File.WriteAllLines(saveFile, lines);
	}

	// Orders the main player's rack with the largest pip total first.
	public void TempMainPlayerArrange(){
		Transform rack = Rack(0);
		foreach (Transform t in rack.Cast<Transform>().OrderByDescending(Pips).ToList()) {
			t.SetParent(rack);
		}
	}

	// The seat whose rack holds the fewest pips wins.
	public void EmptyBagWinner(){
		int fewestPips = int.MaxValue;
		for (int i = 0; i < numberOfPlayers; i++) {
			int pips = Rack(i).Cast<Transform>().Sum(Pips);
			if(pips < fewestPips){
				fewestPips = pips;
				winner = i;
			}
		}
	}

	// Lays the chain out again in rows and moves the placers beside its ends, freeing their spots.
	public void RearrangeChain(){
		PlayerContoller playerContoller = GetComponent<PlayerContoller>();
		for (int i = 0; i < chainList.Count; i++) {
			chainList[i].transform.position = new Vector3((i % rowLength) * tileLength, 0f, -(i / rowLength) * tileLength);
		}
		Vector3 first = chainList[0].transform.position;
		Vector3 last = chainList[chainList.Count - 1].transform.position;
		playerContoller.pipPlacer_1.position = new Vector3(first.x - tileLength, first.y, first.z);
		playerContoller.pipPlacer_2.position = new Vector3(last.x + tileLength, last.y, last.z);
	}
}
