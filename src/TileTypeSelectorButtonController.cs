/*
 * One button in the tile type selector. Selecting it makes its type current in TileManager, which
 * reloads the thumbnail palette. It also unselects the other type buttons and recolours itself
 * black with green text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TileTypeSelectorButtonController : MonoBehaviour {

	public Image backgroundImage;
	public Text buttonLabel;
	public bool selectedByDefault;
	public TileManager.TileType buttonTileType;
	bool _selected;

	void Start () {
		_configureButton();
	}

	void _configureButton(){
		// selectedByDefault is consumed once, so a default button applies its type at Start and
		// later refreshes only recolour it.
		if(selectedByDefault)
		{
			_selected=true;
			TileManager.instance.setTileType(buttonTileType);
			selectedByDefault=false;
		}

		if(_selected){
			buttonLabel.color=Color.green;
			backgroundImage.color=Color.black;
		}else{
			buttonLabel.color=Color.black;
			backgroundImage.color=Color.white;
		}
	}

    public void unselect()
	{
		_selected=false;
		_configureButton();

	}
    
    public void selectTileType()
	{

		TileManager.instance.unselectAllTileTypeButtons();

		TileManager.instance.setTileType(buttonTileType);
		// setTileType already selected the first thumbnail; this clears it and selects it again.
		TileManager.instance.unselectAllTiles();
		TileManager.instance.selectFirstTile(); //In first version.

		_selected=true;
		_configureButton();

	}
}
