/*
 * Central singleton for the map editor. It holds the selected tile type, selected sprite, sprite
 * set number and PvP or raid boss mode. Type selector buttons and thumbnail buttons write into it,
 * and lane tiles read it on each click. It grows or shrinks the three foreground lanes and the
 * background lane together, resizes the map and background rects and reports tile counts. It also
 * places the four tower holders and positions the raid boss pieces after each size or mode change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TileManager : DisposableSingleton<TileManager> {

	public enum TileType
	{
		    NONE,
			FOREGROUND,
			FOREGROUND1,
			FOREGROUND2,
			LASTRBFOREGROUND,
			RBFOREGROUNDCLOSE,
			BACKGROUND,
			TOWERALLY,
			TOWERENEM,
	}

	private const int W256 = 256;
	private const int W512 = 512;
	private const int W1024 = 1024;
	private const int W1920 = 1920;

	/// <summary>
	/// Sets are numbered 01 to _maxSets and kept as two-digit text, since the string is pasted
	/// straight into resource paths.
	/// </summary>
	string _setPrefix = "set";
	string _actualSet = "01";
	int _maxSets=99;

	public Sprite emptyForegroundSprite;
	public Sprite emptyBackgroundSprite;
	public Text actualSetLabel;

	public TileButtonController[] tileButtons;
	public TileTypeSelectorButtonController[] tileTypeButtons;

	Sprite _tileSelected;
	TileType _tileTypeSelected;

	public GameObject RBossButtons;

	public GameObject foregroundTiles;
	public GameObject foregroundTilesRBoss1;
	public GameObject foregroundTilesRBoss2;
	public GameObject foregroundRBossLastTiles;
	public GameObject foregroundTilesRBossClose;
	public GameObject backgroundTilesRBoss;
	public GameObject backgroundTiles;
	public Transform heroesTransform;
	public Transform enemiesTransform;

	bool _raidBossModeActive=false;

	public TowerTileController towerPlaceTile1;
	public TowerTileController towerPlaceTile2;
	public TowerTileController towerPlaceTile3;
	public TowerTileController towerPlaceTileEnemy;

	public RectTransform mapRectTransform;
	public RectTransform bgRectTransform;

	public LaneOfTilesController foreGroundLTC; 
	public LaneOfTilesController foreGroundLTC1; 
	public LaneOfTilesController foreGroundLTC2; 
	public LaneOfTilesController backGroundLTC;
	public Text amountOfTiles;
	public Text pixelsLength;

    /// <summary>
    /// Unselecting a button also clears the selected sprite, so after this call no sprite is
    /// selected until some button is selected again.
    /// </summary>
    public void unselectAllTiles()
	{
		for(int i=0; i<tileButtons.Length; i++)
		{
			if(tileButtons[i]!=null)
			{
				tileButtons[i].unselect();
			}
		
		}
	
	
	}

	public void unselectAllTileTypeButtons()
	{
		for(int i=0; i<tileTypeButtons.Length; i++)
		{
			if(tileTypeButtons[i]!=null)
			{
				tileTypeButtons[i].unselect();
			}
		
		}
	
	
	}
    #region Monobehaviour Methods 
    public void Awake()
	{

	}
    #endregion

    /// <summary>
    /// Assumes the palette has at least one slot.
    /// </summary>
    public void selectFirstTile()
	{
		if(tileButtons[0]!=null)
		{
			tileButtons[0].select();
		}
	}

    /// <summary>
    /// Builds the resource path prefix for the selected type; each thumbnail button appends its
    /// number. For any type not listed, the prefix stays empty. Because selectFirstTile runs at the
    /// end, every type or set change also replaces the selected sprite.
    /// </summary>
    private void _configureThumbs()
	{
		string pathString = string.Empty;
		if(_tileTypeSelected==TileType.FOREGROUND || 
			_tileTypeSelected==TileType.FOREGROUND1 || 
			_tileTypeSelected==TileType.FOREGROUND2)
		{
			pathString = "Tiles/"+_setPrefix+_actualSet +"/fg_template/fg_template_";
		}else if(_tileTypeSelected==TileType.BACKGROUND)
		{
			pathString = "Tiles/"+_setPrefix+_actualSet+"/bg_template/bg_template_";
		}else if(_tileTypeSelected==TileType.LASTRBFOREGROUND)
		{
			pathString = "Tiles/"+_setPrefix+_actualSet+"/fg_template_raidboss/fg_template_raidboss_";
		}else if(_tileTypeSelected==TileType.RBFOREGROUNDCLOSE)
		{
			pathString = "Tiles/"+_setPrefix+_actualSet+"/fg_template_raidboss/fg_template_raidboss_close/fg_template_raidboss_close_";
		}else if(_tileTypeSelected==TileType.TOWERALLY || _tileTypeSelected==TileType.TOWERENEM)
		{
			pathString = "Towers/"+_setPrefix+_actualSet+"/tower_";
		}
		if(_tileTypeSelected==TileType.LASTRBFOREGROUND)
		{
			_loadRBossEndThumbs(pathString);
		}else
		{
			_loadThumbs(pathString);
		}
		selectFirstTile();
	}

	private void _loadThumbs(string pathString)
	{
		for(int i=0; i<tileButtons.Length; i++)
		{
			if(tileButtons[i]!=null){

				// Numbers are 1-based and padded to two digits: slot 0 loads 01 and slot 9 loads
				// 10.
				string tileNumber = ((((i+1)<10)? ("0"+(i+1)): (string.Empty+(i+1))));

				tileButtons[i].setSprite(pathString+tileNumber);
			}
		}
	}

	private void _loadRBossEndThumbs(string pathString)
	{
		//The end tiles are fixed.
		string[] endTiles = {"01a","01b","02a","02b","03a","03b"};
		
		for(int i=0; i<tileButtons.Length; i++)
		{
			if(tileButtons[i]!=null)
			{
			// Only the first six buttons get sprites, and any further buttons keep whatever they
			// showed before.
			if(i<endTiles.Length){
				string tileNumber = endTiles[i];
				
					tileButtons[i].setSprite(pathString+tileNumber);
				}
			}
		}
	}

	public Sprite getSelectedSpriteTile(){
		return _tileSelected;
	}

	public TileType getSelectedTileType(){
		return _tileTypeSelected;
	}

	public string getSelectedSet(){
		return _actualSet;
	}
	public void setSelectedTile(Sprite tileSprite){
		_tileSelected=tileSprite;
	}

	public void setTileType(TileType buttonTileType){
		// Any type change resets the wrong-type counter, which ForegroundTileController relies on.
		ForegroundTileController.wrongTileTypeCounter=0;
		_tileTypeSelected = buttonTileType;
		_configureThumbs();
	}



	/// <summary>
	/// At 99 the number stays 99, but thumbnails are still reloaded.
	/// </summary>
	public void setNumberUp(){
		int newSetNumber = int.Parse(_actualSet);
		if(newSetNumber<_maxSets){
			newSetNumber++;
		}
		_changeSetNumber(newSetNumber);

	}

	public void setNumberDown(){
		int newSetNumber = int.Parse(_actualSet);
		if(newSetNumber>1)
		{
			newSetNumber--;
		}
		_changeSetNumber(newSetNumber);
	}

	void _changeSetNumber(int newSet)
	{
		// For example, 7 becomes 07 and 12 stays 12.
		_actualSet = ((newSet<10)?("0"+newSet):(string.Empty+newSet));
		actualSetLabel.text =_actualSet;
		_configureThumbs();
	}

	public void setModeToRaidBoss(){
		_raidBossModeActive=true;
		_configureRaidBossElements();
	}

	public bool isRaidBossModeOn(){
		return _raidBossModeActive;
	}

	public void setModeToPVPE(){
		_raidBossModeActive=false;
		_configureRaidBossElements();

		// A FOREGROUND1 or FOREGROUND2 selection is not kept when switching to PvP; the first type
		// selector button is selected instead.
		if(_tileTypeSelected==TileType.FOREGROUND1 ||
			_tileTypeSelected==TileType.FOREGROUND2
			){
				
			if(tileTypeButtons[0]!=null){
				tileTypeButtons[0].selectTileType();
			}
				
		}


	}

	void _configureRaidBossElements(){
		// The raid boss end pieces are repositioned before being shown, using the current
		// foreground and background tile counts.
		RBossButtons.gameObject.SetActive(_raidBossModeActive);
		_updateLastCloseRBBackgrounds();

		backgroundTilesRBoss.gameObject.SetActive(_raidBossModeActive);
		foregroundTilesRBoss1.gameObject.SetActive(_raidBossModeActive);
		foregroundTilesRBoss2.gameObject.SetActive(_raidBossModeActive);
		foregroundRBossLastTiles.gameObject.SetActive(_raidBossModeActive);
		foregroundTilesRBossClose.gameObject.SetActive(_raidBossModeActive);

		towerPlaceTile1.adjustXposition();


		// The background lane sits 102.4 units up in PvP mode and 1040 in raid boss mode.
		float newValYpos=102.4f;
		if(_raidBossModeActive){
			newValYpos=1040;
		}

		_updateMapSize();
		backgroundTiles.transform.localPosition=new Vector3(backgroundTiles.transform.localPosition.x,
            Vector3.zero.y+newValYpos, Vector3.zero.z);

	}

	/// <summary>
	/// Sizes the background rect from the current foreground tile count via
	/// getRequiredBgFixedLength.
	/// </summary>
	void _setRigthBgroundSizeFor075Ratio()
	{
		float newBgLength = getRequiredBgFixedLength(foregroundTiles.transform.childCount);
		bgRectTransform.sizeDelta= new Vector2(newBgLength, bgRectTransform.sizeDelta.y);
	}

    void _updateMapSize()
	{
        // Map width is 512 per foreground tile. The labels count one extra tile in raid boss mode,
        // so 6 tiles there show 7 and 3584px.
        mapRectTransform.sizeDelta=new Vector2(foregroundTiles.transform.childCount*W512, mapRectTransform.sizeDelta.y);
		int isBossOffset = (isRaidBossModeOn()? 1: 0);
		amountOfTiles.text=string.Empty+(foregroundTiles.transform.childCount+isBossOffset);
		pixelsLength.text=string.Empty+((foregroundTiles.transform.childCount+isBossOffset)*W512)
			+"px";
		_setRigthBgroundSizeFor075Ratio();

	}

	void _updateLastCloseRBBackgrounds(){

        //256 wide for closeRBoss image
        //512 wide for base  image
        //1024 background image size.
		// With 3 background tiles the raid-boss background sits at 512*4 = 2048.
		backgroundTilesRBoss.transform.localPosition=new Vector2( (W1024/2)*(backgroundTiles.transform.childCount+1), backgroundTilesRBoss.transform.localPosition.y);

        // With 6 foreground tiles the last raid boss tiles sit at 256*4+256 = 1280 and the close
        // tiles at 256*4+768 = 1792.
        foregroundRBossLastTiles.transform.localPosition = new Vector2((W512 / 2) * (foregroundTiles.transform.childCount - 2) + W256, foregroundRBossLastTiles.transform.localPosition.y);

        foregroundTilesRBossClose.transform.localPosition=new Vector2( (W512/2)*(foregroundTiles.transform.childCount-2)+3*W256, foregroundTilesRBossClose.transform.localPosition.y);
	}
	/// <summary>
	/// Every button whose type matches is selected in turn, so if several match, the last one stays
	/// selected.
	/// </summary>
	public void simulateClickOnTileType(TileType tileType){
		for(int i=0; i<tileTypeButtons.Length; i++){
			if(tileTypeButtons[i]!=null){
				if(tileTypeButtons[i].buttonTileType==tileType){
					tileTypeButtons[i].selectTileType();
				}
			}
		}
	}

	public void setTowerOnLane(ForegroundTileController tileButton){
		// On FOREGROUND tiles the selected tower type decides between the enemy holder and the
		// first ally holder, and the enemies or heroes group follows that holder's x. The other
		// lanes each map to one fixed holder, whatever the selected type.
		if(tileButton.tileType==TileType.FOREGROUND){
			if(getSelectedTileType()==TileType.TOWERENEM){
				towerPlaceTileEnemy.setTower(tileButton);
				enemiesTransform.position=new Vector3( towerPlaceTileEnemy.transform.position.x , enemiesTransform.position.y, enemiesTransform.position.z);

			}else if(getSelectedTileType()==TileType.TOWERALLY){
				towerPlaceTile1.setTower(tileButton);
				heroesTransform.position=new Vector3( towerPlaceTile1.transform.position.x , heroesTransform.position.y, heroesTransform.position.z);
			}
		}else if(tileButton.tileType==TileType.FOREGROUND1){
            towerPlaceTile2.setTower (tileButton);

        } else if (tileButton.tileType==TileType.FOREGROUND2){
			towerPlaceTile3.setTower (tileButton);
		} else if (tileButton.tileType==TileType.RBFOREGROUNDCLOSE){
			towerPlaceTileEnemy.setTower(tileButton);
		}
	}



	public void addTile(){
		StartCoroutine(addTileSet());
	}
	public void removeTile(){
		StartCoroutine(removeTileSet());
	}



	public IEnumerator addTileSet(){

		// Counted before adding, so plus one gives the count after the add.
		int totalForegrounds = foregroundTiles.GetComponentsInChildren<ForegroundTileController>().Length+1;
        // The lanes grow one at a time, each coroutine finishing before the next starts.
        yield return StartCoroutine(foreGroundLTC.addNewTile());
        yield return StartCoroutine(foreGroundLTC1.addNewTile());
		yield return StartCoroutine(foreGroundLTC2.addNewTile());

		float requiredBgTiles = getRequiredBgTilesAccordingFgTiles (totalForegrounds);
		// Background tiles are added until the count reaches the required number, so one call may
		// add several.
		while(backgroundTiles.transform.childCount<requiredBgTiles){
			
			yield return StartCoroutine(backGroundLTC.addNewTile());
		}
		_updateMapSize();
		_updateLastCloseRBBackgrounds();
	}

	float getRequiredBgTilesAccordingFgTiles(int totalForegrounds){
		float adjustableBgLength = getRequiredBgFixedLength(totalForegrounds);
		float requiredBgTiles =  Mathf.Ceil(adjustableBgLength/W1024);
		return requiredBgTiles;
	}
	
	/// <summary>
	/// The background covers 1920 plus three quarters of any foreground length beyond 1920.
	/// Example: 6 tiles give 3072, so (3072-1920)*0.75+1920 = 2784, and 2784/1024 rounds up to 3
	/// background tiles. With 3 tiles, 1536 gives 1632, and 2 tiles are needed.
	/// </summary>
	float getRequiredBgFixedLength(int totalForegrounds){
		int fgLength = totalForegrounds*W512;
		float newLength = ((fgLength-W1920)*0.75f)+W1920;
		return newLength;

	}

	public IEnumerator removeTileSet(){
		// Counted before removing, so minus one gives the count after the removal; backgrounds are
		// trimmed first, then one tile from each foreground lane.
		int totalForegrounds = foregroundTiles.GetComponentsInChildren<ForegroundTileController>().Length-1;
		float requiredBgTiles = getRequiredBgTilesAccordingFgTiles (totalForegrounds);

		while(backgroundTiles.transform.childCount>requiredBgTiles){
            yield return StartCoroutine(backGroundLTC.removeTile());
		}
        yield return StartCoroutine(foreGroundLTC.removeTile());
        yield return StartCoroutine(foreGroundLTC1.removeTile());
		yield return StartCoroutine(foreGroundLTC2.removeTile());

		_updateMapSize();
		_updateLastCloseRBBackgrounds();
	}

	/*
	 * Save backgroundTiles board Game... Things implicit here: We don't use RB background here,
	 * if this situation changes, will change this algorithm as well..
	 */
	public int getActualAmountOfBackgroundTiles(){
		// Raid boss mode adds one to the plain background child count.
		int amountOfTiles = 0;
		amountOfTiles = backgroundTiles.transform.childCount;
		if(isRaidBossModeOn())
		{
			amountOfTiles+=1;
		}
		return amountOfTiles;
	}

	/// <summary>
	/// Each row holds one background tile in hierarchy order: column 0 is the set it was painted
	/// with and column 1 is its sprite name.
	/// </summary>
	public string[,] getActualBackgroundTiles(){
		ForegroundTileController[] backgrounds = backgroundTiles.GetComponentsInChildren<ForegroundTileController>();
		string[,] tileSet = new string[backgrounds.Length, 2];
		for(int i=0; i<backgrounds.Length; i++){
            Log.Debug("i" + i);
			tileSet[i,0]=backgrounds[i].getTileSpriteSet();
			tileSet[i,1]=backgrounds[i].getTileSpriteName();
		}
		return tileSet;
	}

}
