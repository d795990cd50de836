/*
 * Drives a two-button toggle between the PvP and raid boss map modes. The chosen button is drawn
 * black with green text and the other white with black text, then the matching TileManager mode
 * setter runs; Start picks PvP by running the PvP click handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleTypeSelector : MonoBehaviour {

	public Button PVPEButton;
	public Image PVPEButtonImage;
	public Text PVPEButtonText;

	public Button RaidBossButton;
	public Image RaidBossButtonImage;
	public Text RaidBossButtonText;

	
	void Start () {
		_configureButtons();
		
	}

	void _configureButtons(){

		onPVPEButtonClick();

	}

	public void onPVPEButtonClick(){
		PVPEButtonImage.color=(Color.black);
		PVPEButtonText.color=(Color.green);

		RaidBossButtonImage.color=(Color.white);
		RaidBossButtonText.color=(Color.black);
		TileManager.instance.setModeToPVPE();
		

	}
	public void onRaidBossButtonClick(){
		PVPEButtonImage.color=(Color.white);
		PVPEButtonText.color=(Color.black);

		RaidBossButtonImage.color=(Color.black);
		RaidBossButtonText.color=(Color.green);

		TileManager.instance.setModeToRaidBoss();
	}
	

}
