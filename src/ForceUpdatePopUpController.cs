using UnityEngine;
using UnityEngine.UI;

public class ForceUpdatePopUpController : PopupController
{
	public Text titleText;
	public Text contentText;
	
	public Button cancelButton;
	public Text cancelButtonText;
	public Button confirmButton;
	public Text confirmButtonText;
	
	public Image gemOfferIconImage;
	public Image confirmIconImage;
	
	protected ForceUpdatePopupDataModel forceUpdateModel;
	
	private bool isConfirmation;
	private Currency currencyToSpend;
	
	private void Awake()
	{
		// Set before Init so base setup sees this as a system popup.
		isSystemPopUp = true;
		Init();
		forceUpdateModel = popUpModel as ForceUpdatePopupDataModel;
		// Checked because the audio singleton can be missing when this popup opens.
		if( Singleton<AudioFactory>.instance != null )
			Singleton<AudioFactory>.instance.PlaySfx( "SND2502" );	
		Singleton<EventInputSystem>.instance.EnableEventSystem();
	}
	
	private void Start()
	{
		titleText.text = forceUpdateModel.title;
		contentText.text = forceUpdateModel.message;
		
		confirmButtonText.text = forceUpdateModel.rightLabel;
	}
	
	public void ConfirmButtonLogic() 
	{
		forceUpdateModel.rightAction();
		
	}
	
	public void Close() 
	{
		this.Close(false);
	}
	
	/// <summary>
	/// Close, including from the back button, runs the same right-hand action as the confirm button
	/// and then removes the popup.
	/// </summary>
	public override void Close( bool fromBackButton = false )
	{
		forceUpdateModel.rightAction();
		PopupManager.ClosePopup( popUpModel );
	}
}
