/*
 * Drives one power card in a selection grid. Populate caches the power's id, cost, owned amount
 * and lock state, fills the labels and shows the lock overlay plus the Use or Buy button, resets
 * the selection look, then loads the card image in a coroutine and greys it when locked.
 * CreateEmpty instead turns the card into a placeholder and forces the locked look. Select and
 * Unselect swap two groups of objects, and only Select records a server timestamp. Clicks go to
 * clickHandler subscribers, which are dropped when the card is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PowerCardSlotController : MonoBehaviour {

    #region PROPERTIES

    public Text powerName;
    public Text powerDesc;
    public Text powerAmount;
    public Text[] powerCosts;
    public GameObject powerAmountGO;
    public GameObject powerButtonUse;
    public GameObject powerButtonBuy;
    public GameObject powerLocked;
    public GameObject[] selectOnObjects;
    public GameObject[] selectedOffObjects;
    public GameObject powerComingSoon;
    public GameObject goldenCircle;
    public GameObject loadingIcon;

    public Image powerImage;
    public GameObject powerImageObject;

    private string _powerId;
    public string powerId {
        get { return this._powerId; }
    }

    private bool _locked;
    public bool locked {
        get { return this._locked; }
    }

    private int _userAmount;
    public int userAmount {
        get { return this._userAmount; }
    }

    private int _coinCost;
    public int coinCost {
        get { return this._coinCost; }
    }

    private long _selectedTimestamp;
    public long selectedTimestamp {
        get { return this._selectedTimestamp; }
    }

    public delegate void PowerCardClickHandler(PowerCardSlotController tCardController);
    public event PowerCardClickHandler clickHandler;

    private bool selected;

    #endregion


    #region PUBLIC METHODS

    /// <summary>
    /// Locked with 3 owned units shows the amount but no button. Unlocked with 0 owned shows only
    /// Buy. Unlocked with 2 owned shows the amount and Use, and registers a tutorial highlight.
    /// </summary>
    public void Populate(PowerDM pDM, int currentUserAmount, bool isLocked) {
        this._locked = isLocked;
        this._userAmount = currentUserAmount;
        this._coinCost = pDM.coinCost;
        this._powerId = pDM.powerId;

        this.powerName.text = Singleton<AppLocalization>.instance.Get(pDM.name_localizationId);


        if(this.locked) {
            // The locked description joins the localized "level" text, the required level number
            // and the localized "to_unlock" text, separated by spaces.
            this.powerDesc.text = Singleton<AppLocalization>.instance.Get("level") + " " + pDM.requiredUserLevel + " " + Singleton<AppLocalization>.instance.Get("to_unlock");
        }else {
            this.powerDesc.text = Singleton<AppLocalization>.instance.Get(pDM.description_localizationId);
        }
        
        this.powerLocked.SetActive(this.locked);

        if(this.locked) {
            // A locked card still shows a count when the user already owns units, but it never
            // offers Use or Buy.
            bool enable = (this.userAmount > 0);
            this.powerAmountGO.SetActive(enable);
            this.powerButtonUse.SetActive(false);
            this.powerButtonBuy.SetActive(false);
        }else {
            bool ownUnits = (this.userAmount > 0);
            this.powerAmountGO.SetActive(ownUnits);
            this.powerButtonUse.SetActive(ownUnits);
            if(ownUnits) {
                // The highlight is registered only when the Use button is visible, and its
                // callback goes through ClickOnCard like a normal tap.
                Singleton<TutorialManager>.instance.ShowTutorialHighlight("TE00032", this.powerButtonUse.transform.position, new OnClickDelegate(this.ClickOnCard));
            }
            this.powerButtonBuy.SetActive(!ownUnits);
        }
        this.powerAmount.text = this.userAmount.ToString();

        // Every cost label shows the same coin cost.
        foreach(Text cost in this.powerCosts) {
            cost.text = this.coinCost.ToString();
        }
        
        // Populating always resets the card to unselected without a sound, while selectedTimestamp
        // keeps its earlier value.
        this.SelectCard(false);

        // The image arrives asynchronously, and loadingIcon stays visible until it is ready.
        StartCoroutine(this.GetPowerAsset(pDM, isLocked));
    }


    /// <summary>
    /// Placeholder card. It leaves powerId, cost, amount and the locked flag unchanged, so the
    /// getters still return whatever was there before.
    /// </summary>
    public void CreateEmpty() {
        this.powerName.text = Singleton<AppLocalization>.instance.Get("coming_soon_power_title");
        this.powerDesc.text = Singleton<AppLocalization>.instance.Get("coming_soon_power_desc");
        this.powerAmount.text = string.Empty;
        foreach(Text cost in this.powerCosts) {
            cost.text = string.Empty;
            cost.enabled = false;
        }
        this.powerImageObject.SetActive(false);
        this.goldenCircle.SetActive(false);
        this.powerAmount.enabled = false;
        this.powerComingSoon.SetActive(true);

        // Hides both buttons and shows the lock overlay, whatever an earlier Populate set.
        this.TowerCardLocked();
    }


    /// <summary>
    /// Passes this card to the subscribers and does nothing when there are none.
    /// </summary>
    public void ClickOnCard() {
        if(clickHandler != null) {
            clickHandler(this);
        }
    }


    private void TowerCardLocked() {
        this.powerLocked.SetActive(true);
        this.powerButtonBuy.SetActive(false);
        this.powerButtonUse.SetActive(false);
        this.SelectCard(false);
    }


    public void Select() {
        Singleton<AudioFactory>.instance.PlaySfx("SND3103");
        this.SelectCard(true);
        // The timestamp changes only here, because Unselect and Populate leave it alone.
        this._selectedTimestamp = TimeUtility.ServerTs;
    }

    public void Unselect() {
        Singleton<AudioFactory>.instance.PlaySfx("SND3105");
        this.SelectCard(false);
    }

    /// <summary>
    /// selectOnObjects are active only while selected, and selectedOffObjects only while not
    /// selected. This method plays no sound, so internal resets stay silent.
    /// </summary>
    private void SelectCard(bool select) {
        this.selected = select;
        foreach(GameObject selectObject in this.selectOnObjects) {
            selectObject.SetActive(select);
        }
        foreach(GameObject selectedObject in this.selectedOffObjects) {
            selectedObject.SetActive(!select);
        }
    }


    public bool isSelected() {
        return this.selected;
    }


    /// <summary>
    /// Clears subscribers so the destroyed card no longer holds references to them.
    /// </summary>
    private void OnDestroy() {
        this.clickHandler = null;
    }

    private IEnumerator GetPowerAsset(PowerDM towerDM, bool isLocked = true) {
        this.loadingIcon.SetActive(true);
        // Each call adds a Texture2DProxy to the image object and waits until it has loaded the
        // asset from the given bundle.
        Texture2DProxy tp = this.powerImage.gameObject.AddComponent<Texture2DProxy>();
        yield return StartCoroutine(tp.ChangeAssetCoroutine(towerDM.assetPath, towerDM.bundleId));

        // The sprite covers the whole texture, and Vector2.zero puts its pivot at the bottom-left
        // corner.
        this.powerImage.sprite = Sprite.Create(tp.texture, new Rect(0f, 0f, tp.texture.width, tp.texture.height), Vector2.zero);
        if(isLocked) {
            this.ApplyGrayScaleToPowerImage();
        }
        this.loadingIcon.SetActive(false);

        yield return null;
    }

    private void ApplyGrayScaleToPowerImage() {
        // Works on a copy of the image's current material, so other users of the original material
        // keep their colours.
        Material greyscaleMat = new Material(this.powerImage.material);
        greyscaleMat.shader = Shader.Find("Sprites/GrayScale");
        greyscaleMat.SetFloat("_EffectAmount", 1f);
        this.powerImage.material = greyscaleMat;
    }

    #endregion
}
