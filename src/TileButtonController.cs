/*
 * One thumbnail button in the tile palette. It loads its sprite from Resources, toggles its
 * selection border and tells TileManager which sprite is currently selected for painting.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TileButtonController : MonoBehaviour {
    
    bool _selected;
    public Image tileSelectedBorder;
	public Image tileImage;
	public Text tileNameText;
    
    public void configureImage()
    {
    }

	public void setSprite(string spritePath){
		Sprite spriteFinded = Resources.Load<Sprite>(spritePath);
		if(spriteFinded)
		{
            tileImage.sprite = spriteFinded;
			// The label is the path after the last slash; for example,
			// Tiles/set01/fg_template/fg_template_03 gives fg_template_03.
			tileNameText.text = spritePath.Substring(spritePath.LastIndexOf("/")+1);


		}else{
			tileImage.sprite =null;
			tileNameText.text = "Not available";

		}
	}
    
    public void onTileButtonClick()
    {
        // Clicking a selected button clears the selection, leaving TileManager with a null sprite,
        // so painting then clears tiles.
        if(_selected)
        {
            unselect();
        }else
        {
            select();
        }
        
    }
    
    
    public void unselect()
    {
        _selected = false;
        tileSelectedBorder.enabled = _selected;

		TileManager.instance.setSelectedTile(null);
    }
    
    public void select()
    {
        
        // Clearing every button first sets the selected sprite to null once per button; this
        // button's sprite is set afterwards, so it wins.
        TileManager.instance.unselectAllTiles();
        
        
        _selected = true;
        tileSelectedBorder.enabled = _selected;

		TileManager.instance.setSelectedTile(this.tileImage.sprite);
    }
    
}
