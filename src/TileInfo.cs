/*
 * Holds a tile's two pip values, which Table.Tile sets from text like "3-5".
 */
using UnityEngine;

public class TileInfo : MonoBehaviour {

	public int upperValue;
	public int lowerValue;
}
