using UnityEngine;

public class PlayerContoller : MonoBehaviour {

	public OnlineManager onlineMngr;
	public int currentPlayer;
	public bool drawTileWait;
	public bool canAdd;
	public bool keepStealing;
	public AudioClip tileToPlace;
	public Transform pipPlacer_1;
	public Transform pipPlacer_2;

	void Start () {
		CheckPips();
	}

	// A draw is allowed only when no tile of the current player's rack shows either open end's pip.
	public void CheckPips(){
		int pip_1 = pipPlacer_1.GetComponent<PlacerInfo>().pipData;
		int pip_2 = pipPlacer_2.GetComponent<PlacerInfo>().pipData;
		canAdd = true;
		foreach (Transform t in GetComponent<GameInfo>().Rack(currentPlayer)) {
			TileInfo tileInfo = t.GetComponent<TileInfo>();
			if(tileInfo.upperValue == pip_1 || tileInfo.lowerValue == pip_1 ||
			   tileInfo.upperValue == pip_2 || tileInfo.lowerValue == pip_2){
				canAdd = false;
			}
		}
	}

	// Steps in the same direction as AddTile.CheckAllPlayersRack.
	public void NextPlayer(){
		GameInfo gameInfo = GetComponent<GameInfo>();
		if(GUISettingss.isOrderClockwise)
		{
			currentPlayer--;
			if(currentPlayer < 0)
				currentPlayer = gameInfo.numberOfPlayers-1;
		}
		else{
			currentPlayer++;
			if(currentPlayer >= gameInfo.numberOfPlayers)
				currentPlayer = 0;
		}
		CheckPips();
	}
}
