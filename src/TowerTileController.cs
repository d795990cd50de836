/*
 * Shows a tower sprite on one of the four tower holders. setTower copies the selected sprite,
 * hiding the image if none is selected. It then scales the image to the sprite texture and moves
 * the holder to the clicked tile's x. A mode-dependent local x offset is applied last.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowerTileController : MonoBehaviour {

	public Image tileSprite;
	public TileManager.TileType tileType;
	public bool enemyTower;
	bool _addyOffset;

	public void setTower(ForegroundTileController tileWhereIComeFrom){

		tileSprite.enabled=true;
		_setSelectedTile();
		_adjustTileScale();
		updateTowerPosition(tileWhereIComeFrom);

		adjustXposition();
	}

	public void adjustXposition(){
		// In raid boss mode, non-enemy holders of type FOREGROUND or FOREGROUND2 shift to -100 and
		// enemy holders to 250. In PvP mode the image goes back to its local origin.
		if(TileManager.instance.isRaidBossModeOn()){
            //Adjust RBossMode tiles
			if(tileType==TileManager.TileType.FOREGROUND ||
				tileType==TileManager.TileType.FOREGROUND2 ){
				if(!enemyTower){
					tileSprite.transform.localPosition=new Vector3(-100, tileSprite.transform.localPosition.y, tileSprite.transform.localPosition.z);
				}

			}
            //fix new local pos for enemy tower
			if(enemyTower){
				tileSprite.transform.localPosition=new Vector3(250, tileSprite.transform.localPosition.y, tileSprite.transform.localPosition.z);
			}

		} else
        {   //Adjust PVP tiles ... need a better name for these tiles
			bool bossMode = TileManager.instance.isRaidBossModeOn();
			if(!bossMode)
			{
				tileSprite.transform.localPosition=Vector3.zero;
			}
		}

	}

	public void adjustYPosition(){
		// Each call flips between a y of 0 and 40.
		_addyOffset = !_addyOffset;
		float newValYpos=0;
		if(_addyOffset)
		{
			newValYpos=40;			
		}
		transform.localPosition=new Vector2(transform.localPosition.x, newValYpos);
	}

	public void updateTowerPosition(ForegroundTileController tileWhereIComeFrom){
		transform.position = new Vector3( tileWhereIComeFrom.transform.position.x , transform.position.y, transform.position.z);

	
	}

	void _setSelectedTile(){
		
		Sprite spriteTile = TileManager.instance.getSelectedSpriteTile();
		
		if(spriteTile!=null){
			tileSprite.sprite =spriteTile;
		}else{
			tileSprite.sprite =null;
			tileSprite.enabled=false;
		}
	}

	void _adjustTileScale(){
		
		Sprite spriteTile = TileManager.instance.getSelectedSpriteTile();
		if(spriteTile==null){
			return;
		}
		
		float spriteHeight = spriteTile.texture.height;
		float spriteWidth = spriteTile.texture.width;
		
		// Scale is texture size divided by 100; for example, a 256 by 512 texture gives 2.56 by
		// 5.12.
		tileSprite.rectTransform.localScale=new Vector3(spriteWidth/100, spriteHeight/100,1);
	}
}
