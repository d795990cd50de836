/*
 * Toggles two screen-ratio preview frames, 16:9 and 3:2, which may be shown together, plus an off
 * button that hides both. Each handler updates the flags and shows or hides the frames, then
 * recolours the three buttons so active ones are black with green text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenResolutionPreviewController : MonoBehaviour {

	public Image res169Image;
	public Text res169Text;
	public Image res32Image;
	public Text res32Text;
	public Image resOffImage;
	public Text resOfText;
	public GameObject res169;
	public GameObject res32;

	bool res169Active=false;
	bool res32Active=false;
	bool resOffActive=false;

	
	void Start () {
		resOffActive=true;
		_configureButtons();
		
	}

	void _configureButtons(){
		// When toggling leaves both frames off, the off state comes back; for example, pressing
		// 16:9 twice highlights off again.
		if(!res169Active && !res32Active){
			resOffActive=true;
		}
		res169Image.color=(res169Active?Color.black: Color.white);
		res169Text.color=(res169Active?Color.green: Color.black);
		res32Image.color=(res32Active?Color.black: Color.white);
		res32Text.color=(res32Active?Color.green: Color.black);
		resOffImage.color=(resOffActive?Color.black: Color.white);
		resOfText.color=(resOffActive?Color.green: Color.black);
	}

	void _configureFrames(){
		res169.SetActive(res169Active);
		res32.SetActive(res32Active);
	}



	public void select169(){
		res169Active = !res169Active;
		resOffActive=false;
		_configureFrames();
		_configureButtons();
	}
	public void select32(){
		res32Active =!res32Active;
		resOffActive=false;
		_configureFrames();
		_configureButtons();
	}
	public void selectOff(){
		resOffActive=true;
		res169Active = false;
		res32Active=false;
		_configureFrames();
		_configureButtons();
	}
}
