/*
 * Shows a confirm-to-spend popup built from a PurchasePopupModel. Awake reads the model and fills
 * in the optional title and message overrides and the price, and Start loads the currency icon. On
 * confirm it closes the popup and compares the player's balance with the price. It then either
 * runs the purchase action or opens the currency store. Closing through Close(true) runs the
 * cancel action.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchasePopUpController : PopupController {

    public Text titleText;
    public Text contentText;
    public Button confirmButton;
    public Text confirmButtonText;
    public Image currencyIconImage;
    public UICurrencyTinting currencyTintingComponent;

    protected PurchasePopupModel purchaseModel;
    private bool isOnPurchasingProcess;

    private void Awake()
    {
        Init();

        // Init runs first because popUpModel is read right after it.
        purchaseModel = popUpModel as PurchasePopupModel;

        if (!string.IsNullOrEmpty(purchaseModel.overridenTitle))
        {
            titleText.text = purchaseModel.overridenTitle;
        }

        if (!string.IsNullOrEmpty(purchaseModel.overridenMessage))
        {
            contentText.text = purchaseModel.overridenMessage;
        }

        confirmButtonText.text = purchaseModel.currencyAmount.ToString();
    }

    public void Start()
    {
        SetupCurrencyIcon();
    }

    private void SetupCurrencyIcon()
    {
        // With no currency set, the icon and tint keep their prefab values.
        if (purchaseModel.currencyToSpend != null)
        {
            currencyTintingComponent.currency = purchaseModel.currencyToSpend.Value;
            // The currency enum's name is the key into the client currency table, which supplies
            // the icon's asset path and bundle.
            CurrencyDM currencyDM = ClientDataModel.current.currenciesDM[currencyTintingComponent.currency.ToString()];
            StartCoroutine(Singleton<AssetInstantiatorHelper>.instance.ConfigureTexture(
                currencyIconImage,
                currencyDM.assetPath,
                currencyDM.bundleId
            ));
        }
    }

    public void OnCloseButtonTap()
    {
		Singleton<AudioFactory>.instance.PlaySfx("SND2002");
        Close(true);
    }

    public void OnPurchaseButtonTap()
    {
        // Repeated taps are ignored while a purchase is in progress; the flag is reset only on the
        // not-enough-currency path, since the popup is already closed either way.
        if(isOnPurchasingProcess)
        {
            Log.Debug("OnPurchaseButtonTap, on purchasing process... avoiding tap.");
            return;
        }

        isOnPurchasingProcess = true;
        Close();

        // Gems come from their own profile field, and any other currency comes from the currencies
        // list indexed by the enum's integer value. For example, a price of 50 against a balance
        // of 40 takes the store branch.
        int playerCurrency = purchaseModel.currencyToSpend == Currency.GEM ?
            Singleton<UserProfileManager>.instance.userProfile.gems :
            Singleton<UserProfileManager>.instance.userProfile.currencies[(int)purchaseModel.currencyToSpend.Value].amount;

        if (playerCurrency >= purchaseModel.currencyAmount)
        {
            if(purchaseModel.onPurchaseAction != null)
            {
                purchaseModel.onPurchaseAction();
            }
        }
        else
        {
            Log.Debug("Not enough currency {0}-{1}, opening currency button group!", (int)purchaseModel.currencyToSpend.Value, purchaseModel.currencyToSpend.ToString());
            // The not-enough-currency action is passed as both callbacks of the store button.
            DisposableSingleton<CurrencyButtonGroupController>.instance.ShowCurrencyStoreButton(
                (int)purchaseModel.currencyToSpend.Value,
                purchaseModel.onNotEnoughCurrencyAction,
                purchaseModel.onNotEnoughCurrencyAction
            );
            isOnPurchasingProcess = false;
        }
    }

    public void CancelAction()
    {
        if(purchaseModel.onCancelAction != null)
        {
            purchaseModel.onCancelAction();
        }
    }

    /// <summary>
    /// Only a close flagged as from the back button runs the cancel action; OnCloseButtonTap
    /// requests that flag, while purchase taps close without it.
    /// </summary>
    public override void Close (bool fromBackButton = false)
    {
        if(fromBackButton)
        {
            CancelAction();
        }

        PopupManager.ClosePopup(popUpModel);
    }
}
