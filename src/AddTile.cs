/*
 * Draws tiles from the GameInfo bag into racks, either on a mouse click or, in online mode, from
 * an index that OnlineManager.newAdd delivers and Update applies. Add plays a sound when drawing
 * is barred. Otherwise it draws, re-checks pips, sends local draws online and passes the turn
 * unless keepStealing is set. Once the bag is empty, the bag object is hidden, isBagEmpty is
 * raised and the racks are scanned for a tile matching either open pip. If none matches,
 * EmptyBagWinner ends the game.
 */
using UnityEngine;

public class AddTile : MonoBehaviour {

	public static bool isBagEmpty;
	OnlineManager onlineMngr;
	
	// Use this for initialization
	void Start () {
		isBagEmpty = false;
		// Cached for Add, which sends local draws with it in online mode, so Start has to run
		// before the first such Add.
		onlineMngr = Camera.main.GetComponent<PlayerContoller>().onlineMngr;
	}
	
	// Update is called once per frame
	void Update () {

		if(GUISettingss.onlinemode && OnlineManager.newAdd != string.Empty)
		{
			// The value is a bag index chosen by the other side; clearing it afterwards keeps the
			// same draw from being applied again next frame.
			Add(int.Parse(OnlineManager.newAdd));
			OnlineManager.newAdd = string.Empty;
		}

		GameInfo gameInfo = Camera.main.GetComponent<GameInfo>();	
		if(gameInfo.tileBag.Count == 0){
			gameObject.GetComponent<Renderer>().enabled = false;
			gameObject.GetComponent<Collider>().enabled = false;
			isBagEmpty = true;
		}
	}

	void OnMouseDown(){

		//stops player from getting more than 1 tile
		PlayerContoller playerContoller = Camera.main.GetComponent<PlayerContoller>();
		GameInfo gameInfo = Camera.main.GetComponent<GameInfo>();

		if(Camera.main.GetComponent<PlayerContoller>().currentPlayer == 0 || GUISettingss.players[playerContoller.currentPlayer])
		{
			if(!playerContoller.drawTileWait){
				// Integer Random.Range excludes the upper bound, so with 5 tiles the index is 0 to
				// 4; Add itself refuses the draw when the bag is empty.
				int randTileFromBag = Random.Range(0,gameInfo.tileBag.Count);
				Add(randTileFromBag);
			}
		}
	}
	
	public void Add(int randTileFromBag){
		GameInfo gameInfo = Camera.main.GetComponent<GameInfo>();
		PlayerContoller playerContoller = Camera.main.GetComponent<PlayerContoller>();
		// When canAdd is false the click only plays the placing sound, and only if no clip is
		// already playing.
		if(!playerContoller.canAdd && !Camera.main.GetComponent<AudioSource>().isPlaying){
			Camera.main.GetComponent<AudioSource>().clip = playerContoller.tileToPlace;
			Camera.main.GetComponent<AudioSource>().volume = GUISettingss.volumeFX;
			Camera.main.GetComponent<AudioSource>().Play();
		}

		if(gameInfo.tileBag.Count == 0 && playerContoller.canAdd){
			gameObject.GetComponent<Renderer>().enabled = false;
			gameObject.GetComponent<Collider>().enabled = false;
			isBagEmpty = true;
		}

		if(gameInfo.tileBag.Count >0 && playerContoller.canAdd && !gameInfo.endGame){
			// Runs before the draw, so the end-of-game check sees the bag as it was, including the
			// tile about to be taken.
			ChecPipsInBag();
			gameInfo.AddTile(randTileFromBag);
			playerContoller.CheckPips();
			// Only draws made while player 0 is current are sent to the other side.
			if(GUISettingss.onlinemode && playerContoller.currentPlayer == 0){
				onlineMngr.SendAdd(randTileFromBag);
			}
			if(!playerContoller.keepStealing){
				if(playerContoller.currentPlayer == 0 || GUISettingss.players[playerContoller.currentPlayer])
				{
					playerContoller.NextPlayer();
					gameInfo.SaveChainAndRacks();
				}
			}
		}
		//if bag empty sort arrange to lagest tile 
		if(gameInfo.tileBag.Count == 0 && playerContoller.canAdd && !gameInfo.endGame && GUISettingss.players[playerContoller.currentPlayer]){
			// With the bag now empty, drawing is switched off and CheckAllPlayersRack decides who
			// moves next or ends the game.
			if(playerContoller.canAdd){
				playerContoller.canAdd = false;
				GUINavegation.showNavigation = true;
			}
			gameInfo.TempMainPlayerArrange();
			CheckAllPlayersRack();
			gameInfo.SaveChainAndRacks();
		}
	}

	public void ChecPipsInBag(){

		GameObject[] allPlayers = GameObject.FindGameObjectsWithTag("Player");
		GameInfo gameInfo = Camera.main.GetComponent<GameInfo>();
		PlayerContoller playerContoller = Camera.main.GetComponent<PlayerContoller>();

		// Returns as soon as any rack tile or bag tile shows either open pip on either half; only
		// when none does is the game ended.
		for (int i = 0; i < allPlayers.Length; i++)
		{
			foreach (Transform t in allPlayers[i].transform.GetChild(0)) {

				if(t.GetComponent<TileInfo>().upperValue == playerContoller.pipPlacer_1.GetComponent<PlacerInfo>().pipData||
				   t.GetComponent<TileInfo>().lowerValue == playerContoller.pipPlacer_1.GetComponent<PlacerInfo>().pipData||
				   t.GetComponent<TileInfo>().upperValue == playerContoller.pipPlacer_2.GetComponent<PlacerInfo>().pipData||
				   t.GetComponent<TileInfo>().lowerValue == playerContoller.pipPlacer_2.GetComponent<PlacerInfo>().pipData){
					return;
				}
			}
		}
		//ceheck bag
		foreach (GameObject g in gameInfo.tileBag) {
			if(g.GetComponent<TileInfo>().upperValue == playerContoller.pipPlacer_1.GetComponent<PlacerInfo>().pipData||
			   g.GetComponent<TileInfo>().lowerValue == playerContoller.pipPlacer_1.GetComponent<PlacerInfo>().pipData||
			   g.GetComponent<TileInfo>().upperValue == playerContoller.pipPlacer_2.GetComponent<PlacerInfo>().pipData||
			   g.GetComponent<TileInfo>().lowerValue == playerContoller.pipPlacer_2.GetComponent<PlacerInfo>().pipData){
				return;
			}
		}

		gameInfo.endGame = true;
		gameInfo.EmptyBagWinner();
	}

	public void CheckAllPlayersRack(){
		GameInfo gameInfo = Camera.main.GetComponent<GameInfo>();
		PlayerContoller playerContoller = Camera.main.GetComponent<PlayerContoller>();
		PlacerInfo placerInfo_1 = playerContoller.pipPlacer_1.GetComponent<PlacerInfo>();
		PlacerInfo placerInfo_2 = playerContoller.pipPlacer_2.GetComponent<PlacerInfo>();

		//find last player to shuffle around
		//start with same player as in current pips
		if(GUISettingss.isOrderClockwise)
		{
			// First steps one seat in the same direction the loop below uses, wrapping at both
			// ends; with 4 players clockwise from 0 it moves to 3, so Player 4's rack is checked
			// first.
			playerContoller.currentPlayer--;
			if(playerContoller.currentPlayer < 0)
				playerContoller.currentPlayer = gameInfo.numberOfPlayers-1;
		}
		else{
			playerContoller.currentPlayer++;
			if(playerContoller.currentPlayer >= gameInfo.numberOfPlayers)
				playerContoller.currentPlayer = 0;
		}

		for (int i = 0; i < gameInfo.numberOfPlayers; i++) {

			// Rack tiles are found under the camera's child named Player N, with N the zero-based
			// index plus one.
			for (int j = 0 ; j < Camera.main.transform.Find("Player "+(playerContoller.currentPlayer+1)).GetChild(0).childCount; j++) {

				TileInfo tmpTileInfo =Camera.main.transform.Find("Player "+(playerContoller.currentPlayer+1)).GetChild(0).GetChild(j).GetComponent<TileInfo>();
				if (tmpTileInfo.upperValue == placerInfo_1.pipData||
				    tmpTileInfo.lowerValue == placerInfo_1.pipData||
				    tmpTileInfo.upperValue == placerInfo_2.pipData||
				    tmpTileInfo.lowerValue == placerInfo_2.pipData)
				{
					// On a match the index is stepped back one seat, without wrapping, and
					// NextPlayer is called from there.
					if(GUISettingss.isOrderClockwise){
						playerContoller.currentPlayer ++;
					}
					else{
						playerContoller.currentPlayer --;
					}
					playerContoller.CheckPips();
					playerContoller.NextPlayer();
					return;
				}
			}//for

			//move to the next player and check again
			if(GUISettingss.isOrderClockwise)
			{
				playerContoller.currentPlayer--;
				if(playerContoller.currentPlayer < 0)
					playerContoller.currentPlayer = gameInfo.numberOfPlayers-1;
			}
			else{
				playerContoller.currentPlayer++;
				if(playerContoller.currentPlayer >= gameInfo.numberOfPlayers)
					playerContoller.currentPlayer = 0;
			}
		}//for
		gameInfo.endGame = true;
		gameInfo.EmptyBagWinner();
	}//fukction

}//class
