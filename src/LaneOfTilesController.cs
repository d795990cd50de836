/*
 * Keeps one horizontal lane of tiles of a single type. It appends or removes the rightmost tile,
 * resizes the lane rect to the tile count and shifts every tile by half a tile to match. It then
 * re-places the ally tower on the first tile and the enemy tower on the last. lastFixedTile marks
 * the rightmost tile and has to stay in step with every add and remove.
 */
using UnityEngine;
using System.Collections;

public class LaneOfTilesController : MonoBehaviour {

	public RectTransform rectTransform;
	public RectTransform containerRectTransform;

	public TileManager.TileType ttype;
	public GameObject tilePrefab;

	public GameObject lastFixedTile;


	float _widthTile;
	// Use this for initialization
	void Start () {

		_updateTowerPositions();
	}

	public IEnumerator addNewTile(){
		_updateWidthTile();
		GameObject goClone =  GameObject.Instantiate(tilePrefab.gameObject);

		goClone.transform.SetParent(this.transform);
		// The clone goes one tile width to the right of the current last tile, e.g. at x+512 in a
		// foreground lane, and then becomes the new last tile.
		goClone.transform.localPosition=new Vector2(lastFixedTile.transform.localPosition.x+_widthTile, lastFixedTile.transform.localPosition.y);
		goClone.GetComponent<ForegroundTileController>().tileType=ttype;
		lastFixedTile = goClone;

		yield return null;
		_updatePosition(true);

	}

	public IEnumerator removeTile(){
		_updateWidthTile();
		ForegroundTileController[] tiles = transform.GetComponentsInChildren<ForegroundTileController>(true);
		// Background lanes keep at least 2 tiles and other lanes at least 4; at or below that
		// count nothing is removed.
		int minTiles = (ttype == TileManager.TileType.BACKGROUND) ? 2 : 4;
		if (tiles.Length <= minTiles) {
			//Do not remove tiles.
			yield break;
		}
		ForegroundTileController tilesTBR = null;
		ForegroundTileController newLastTile = null;
		// Searches from the end for lastFixedTile, and the tile before it in hierarchy order
		// becomes the new last one. If lastFixedTile is not found among indexes 1 and up, nothing
		// is removed.
		for (int i = tiles.Length-1; i > 0; --i) {
			if(ReferenceEquals(tiles[i].gameObject, lastFixedTile.gameObject)){
				tilesTBR = tiles[i];
				newLastTile = tiles[i-1];
				break;
			}
		}

		if(tilesTBR == null){
			yield break;
		}

		// DestroyImmediate drops the child at once, so the childCount that TileManager's removal
		// loop reads falls right away.
		GameObject.DestroyImmediate(tilesTBR.gameObject);
		lastFixedTile = newLastTile.gameObject;

		yield return null;
		_updatePosition(false);

	}

	void _updateWidthTile(){
		// For any other lane type the previously stored width is kept.
		if(ttype==TileManager.TileType.BACKGROUND){
			_widthTile=1024;

		}else if(ttype == TileManager.TileType.FOREGROUND || 
			ttype == TileManager.TileType.FOREGROUND1 || 
			ttype == TileManager.TileType.FOREGROUND2 ){

			_widthTile=512;
		}
	}

	void _updatePosition(bool tileAdded){

		_updateWidthTile();
		ForegroundTileController[] tiles = transform.GetComponentsInChildren<ForegroundTileController>(true);

		rectTransform.sizeDelta=new Vector2(tiles.Length*_widthTile, _widthTile );
		if(containerRectTransform!=null){
			containerRectTransform.sizeDelta=new Vector2(tiles.Length*_widthTile, _widthTile);
		}
		// Example: a foreground lane with 4 tiles grows to 5 tiles and 2560 units wide, and every
		// tile moves 256 left; a removal moves every tile 256 right.
		int add = (tileAdded) ? -1 : 1;
		foreach (ForegroundTileController gameObjectTile in tiles) {
			
			gameObjectTile.transform.localPosition=new Vector2(gameObjectTile.transform.localPosition.x+add*_widthTile/2, gameObjectTile.transform.localPosition.y);
		}

		_updateTowerPositions();
	}

	void _updateTowerPositions(){
		ForegroundTileController[] foregroundTiles = transform.GetComponentsInChildren<ForegroundTileController>(true);
		// Each setTileType call reloads the thumbnails and selects the first thumbnail button, so
		// both end towers get the first tower sprite of the current set. Restoring the previous
		// type afterwards reloads that type's thumbnails and reselects its first button.
		TileManager.TileType previousTileTypeSelected = TileManager.instance.getSelectedTileType();

		//first tile
		if(foregroundTiles[0]!=null){
			TileManager.instance.setTileType(TileManager.TileType.TOWERALLY);
			foregroundTiles[0].onSetTowerTileClick();
		}
		//last tile
		if(foregroundTiles[foregroundTiles.Length-1]!=null){
			TileManager.instance.setTileType(TileManager.TileType.TOWERENEM);
			foregroundTiles[foregroundTiles.Length-1].onSetTowerTileClick();
		}

		TileManager.instance.setTileType(previousTileTypeSelected);
	}

	/// <summary>
	/// Returns the last child in hierarchy order, which need not be lastFixedTile.
	/// </summary>
	public GameObject getLastTile(){
		ForegroundTileController[] tiles = transform.GetComponentsInChildren<ForegroundTileController>(true);

		int lastTile = tiles.Length-1;

		return tiles[lastTile].gameObject;
	}
}
