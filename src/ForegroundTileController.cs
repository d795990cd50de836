/*
 * Handles clicks on one map tile in a lane. Depending on the tile type selected in TileManager, a
 * click paints the tile with the selected sprite, places a tower above it, or is rejected with a
 * warning and a red shake. Painting also records the sprite set, so the tile can later report both
 * its set and its sprite name.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ForegroundTileController : MonoBehaviour {

	public Image tileSprite;
	public TileManager.TileType tileType;
	/// <summary>
	/// Shared by all tiles, and TileManager.setTileType resets it to zero. A rejected click
	/// switches the type selector to the tile's own type only when the counter is exactly 1. That
	/// switch itself runs setTileType and resets the counter, so the switch repeats on later wrong
	/// clicks whenever a selector button for the type exists.
	/// </summary>
	public static int wrongTileTypeCounter;

	string _imageSet;

	public void onForegroundTileClick(){

		// Branch order matters: a matching type always paints first. Ally towers accept any of the
		// three foreground lanes, while enemy towers go on FOREGROUND tiles only in PvP mode and
		// on RBFOREGROUNDCLOSE tiles only in raid boss mode.
		if(TileManager.instance.getSelectedTileType()==tileType){
			_setSelectedTile();


		}else if(TileManager.instance.getSelectedTileType()==TileManager.TileType.TOWERALLY
			&& (tileType==TileManager.TileType.FOREGROUND
			|| tileType ==TileManager.TileType.FOREGROUND1
			|| tileType==TileManager.TileType.FOREGROUND2)){

			onSetTowerTileClick();


		}else if(TileManager.instance.getSelectedTileType()==TileManager.TileType.TOWERENEM 
			&& tileType==TileManager.TileType.FOREGROUND
			&& !TileManager.instance.isRaidBossModeOn()){

			onSetTowerTileClick();

		}else if(TileManager.instance.getSelectedTileType()==TileManager.TileType.TOWERENEM 
			&& tileType==TileManager.TileType.RBFOREGROUNDCLOSE
			&& TileManager.instance.isRaidBossModeOn()){

			onSetTowerTileClick();

		}else
		{

			wrongTileTypeCounter++;
			if(wrongTileTypeCounter==1){
				TileManager.instance.simulateClickOnTileType(tileType);
			}

			Log.Warning("Wrong TileType selected.");
			StartCoroutine(_redAnimation());
		}


	}

	public void onSetTowerTileClick(){
		TileManager.instance.setTowerOnLane(this);
	}

	private IEnumerator _redAnimation(){
		// Intensity falls from 50 by 5 each frame, so the sprite jitters for ten frames by a
		// random offset of up to the current intensity. It is then put back at its parent's local
		// origin and tinted white again.
		float shake_intensity=50f;
		float shake_decay=5f;
		Vector3 originPosition = tileSprite.transform.position;
		tileSprite.color=Color.red;

		while (shake_intensity > 0f)
		{
			tileSprite.transform.position = originPosition + Random.insideUnitSphere * shake_intensity;
			shake_intensity -= shake_decay;
			yield return null;
		}


		tileSprite.transform.localPosition = Vector3.zero;
		tileSprite.color=Color.white;
		yield return null;

	}

	void _setSelectedTile(){
		
		Sprite spriteSelected = TileManager.instance.getSelectedSpriteTile();
		Sprite emptySprite = TileManager.instance.emptyForegroundSprite;
		// With no sprite selected the tile is cleared: background tiles get the empty background
		// sprite, all others the empty foreground one, and the recorded set becomes empty.
		if(tileType ==TileManager.TileType.FOREGROUND){
			emptySprite = TileManager.instance.emptyForegroundSprite;	
		}else if(tileType ==TileManager.TileType.BACKGROUND){
			emptySprite = TileManager.instance.emptyBackgroundSprite;	
		}

		if(spriteSelected!=null){
			tileSprite.sprite =spriteSelected;
			_imageSet=TileManager.instance.getSelectedSet();
		}else{
			tileSprite.sprite =emptySprite;
			_imageSet=string.Empty;

		}
			
	}

	public string getTileSpriteName(){
		return tileSprite.sprite.name;
	}
	/// <summary>
	/// Returns the set captured when the tile was last painted, not the set currently chosen in
	/// TileManager.
	/// </summary>
	public string getTileSpriteSet(){
		return _imageSet;
	}
}
