// Plays the Unity engine's part for the game's scripts: builds the table in code, then runs one
// frame of 0.1 s for each line typed, the line "click" clicking the draw pile first.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// Table.Build reads the arguments in this order: options, then the chain's tile, then one rack per
// seat, as in "6-6" "0-0 1-2" "3-3 4-5".
Table.Build(args);
Console.WriteLine(Table.Status());
// The loop reads until input ends, when ReadLine gives null. Every other line, even an empty one,
// runs one frame.
for (string line; (line = Console.ReadLine()) != null;) {
	// The click is dropped while the pile's collider is off, as a disabled collider takes no mouse
	// click.
	if (line.Trim() == "click" && Table.pile.GetComponent<Collider>().enabled)
		Table.pile.SendMessage("OnMouseDown", null);
	Host.RunFrame(0.1f);
	Console.WriteLine(Table.Status());
}

// Builds the table in an empty scene, with the scripts' static state set afresh, and runs its first frame.
public static class Table {

	/// <summary>
	/// The draw pile is kept here so Program and the tests can click it and Status can tell whether
	/// its renderer shows.
	/// </summary>
	public static GameObject pile;

	public static void Build(params string[] args) {
		// Emptying the scene drops every object of an earlier build. The static fields below
		// outlive the scene, so each one is set back by hand.
		Host.Clear();
		GameInfo.chainList = new List<GameObject>();
		GUISettingss.onlinemode = false;
		GUISettingss.players = new[] { true, true, true, true };
		GUISettingss.volumeFX = 1f;
		GUISettingss.isOrderClockwise = false;
		GUINavegation.showNavigation = false;
		OnlineManager.newAdd = string.Empty;

		// The MainCamera tag lets Camera.main find this object. GameInfo sits on it because
		// GameInfo.Rack looks up "Player n" among its own transform's children.
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		GameInfo gameInfo = camera.AddComponent<GameInfo>();
		PlayerContoller playerContoller = camera.AddComponent<PlayerContoller>();
		playerContoller.tileToPlace = new AudioClip();

		string bag = null;
		int i = 0;
		// Each option takes the arguments after it: "--online" takes two ports, "--turn" takes a
		// seat, and any other "--" word takes the bag. The first argument without "--" ends the
		// loop, and such an argument must exist.
		for (; args[i].StartsWith("--"); i++) {
			if (args[i] == "--online") {
				GUISettingss.onlinemode = true;
				playerContoller.onlineMngr = camera.AddComponent<OnlineManager>();
				playerContoller.onlineMngr.port = int.Parse(args[++i]);
				playerContoller.onlineMngr.peerPort = int.Parse(args[++i]);
			}
			else if (args[i] == "--turn")
				playerContoller.currentPlayer = int.Parse(args[++i]);
			else
				bag = args[++i];
		}

		GameInfo.chainList.Add(Tile(args[i]));
		// Every argument after the chain tile is one seat's rack. With the chain at index 0 and
		// three arguments, there are two seats.
		gameInfo.numberOfPlayers = args.Length - i - 1;
		for (int seat = 0; seat < gameInfo.numberOfPlayers; seat++) {
			// Rack(seat) finds "Player seat+1" and takes its first child, so the rack must stay
			// that child.
			GameObject player = Child("Player " + (seat + 1), camera);
			player.tag = "Player";
			GameObject rack = Child("Rack", player);
			foreach (string tile in Split(args[i + 1 + seat]))
				Tile(tile).transform.SetParent(rack.transform);
		}
		string[] used = args.Skip(i).SelectMany(Split).ToArray();
		// This yields all 28 tiles "a-b" with 0 ≤ a ≤ b ≤ 6.
		IEnumerable<string> doubleSix = Enumerable.Range(0, 7).SelectMany(a => Enumerable.Range(a, 7 - a).Select(b => a + "-" + b));
		// A "--bag" list is used as given and in order. Otherwise the bag gets each double-six
		// tile not in the chain or a rack, in either orientation, so "6-0" on a rack also keeps
		// out "0-6".
		foreach (string tile in bag != null ? Split(bag) : doubleSix.Where(t => !used.Contains(t) && !used.Contains(t[2] + "-" + t[0])))
			gameInfo.tileBag.Add(Tile(tile));

		TileInfo chainTile = GameInfo.chainList[0].GetComponent<TileInfo>();
		// The placers start with the chain tile's two values as the open ends' pips, which
		// PlayerContoller.CheckPips compares with the rack.
		playerContoller.pipPlacer_1 = Placer("Tile Placer 1", chainTile.upperValue);
		playerContoller.pipPlacer_2 = Placer("Tile Placer 2", chainTile.lowerValue);

		pile = new GameObject("Draw Pile");
		pile.AddComponent<Collider>();
		pile.AddComponent<Renderer>();
		pile.AddComponent<AddTile>();
		// A zero-length frame runs every Start without moving the clock. CheckPips reads the
		// placers there, so they must be set before this line.
		Host.RunFrame(0f);
	}

	static string[] Split(string tiles) {
		return tiles.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	}

	/// <summary>
	/// "a-b" is read as upper a and lower b from the characters at 0 and 2, so only single digits
	/// work. The name "Tile" is what TilePlacerEnabler matches.
	/// </summary>
	static GameObject Tile(string text) {
		GameObject tile = new GameObject("Tile");
		tile.AddComponent<Collider>();
		TileInfo tileInfo = tile.AddComponent<TileInfo>();
		tileInfo.upperValue = text[0] - '0';
		tileInfo.lowerValue = text[2] - '0';
		return tile;
	}

	static GameObject Child(string name, GameObject parent) {
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform);
		return child;
	}

	// Its circuit checker stands for the prefab.
	static Transform Placer(string name, int pipData) {
		GameObject placer = new GameObject(name);
		PlacerInfo placerInfo = placer.AddComponent<PlacerInfo>();
		placerInfo.pipData = pipData;
		placerInfo.circuitChecherPosition = Child("Circuit Checker Position", placer).transform;
		foreach (string spot in new[] { "Main", "UpAux", "Spot 1", "Spot 2", "Spot 3", "Spot 4", "Spot 5" }) {
			GameObject spotObject = Child(spot, placer);
			spotObject.AddComponent<Collider>();
			Child("Pip", Child("Adjacent", spotObject)).AddComponent<Collider>();
		}
		// The checker is not a child of the placer, and it starts inactive, so neither tag
		// searches nor frames reach it.
		placerInfo.circuitChecher = new GameObject("Circuit Checker") { tag = "CircuitChecker" };
		placerInfo.circuitChecher.AddComponent<Collider>();
		placerInfo.circuitChecher.AddComponent<CircuitChecker>();
		placerInfo.circuitChecher.SetActive(false);
		return placer.transform;
	}

	public static string Status() {
		GameInfo gameInfo = Camera.main.GetComponent<GameInfo>();
		IEnumerable<string> racks = Enumerable.Range(0, gameInfo.numberOfPlayers).Select(n => GameInfo.Tiles(gameInfo.Rack(n).Cast<Transform>()));
		// The result reads like "turn 1, bag 0, racks 0-0 2-3 | 1-6, pile hidden". The winner part
		// is added only once endGame is set.
		return "turn " + Camera.main.GetComponent<PlayerContoller>().currentPlayer + ", bag " + gameInfo.tileBag.Count + ", racks " + string.Join(" | ", racks)
			+ ", pile " + (pile.GetComponent<Renderer>().enabled ? "shown" : "hidden") + (gameInfo.endGame ? ", winner " + gameInfo.winner : "");
	}
}
