/*
 * Controls one experience-item row in the level-up popup. Configure sets how many of the item can
 * be used and shows it through a unified item prefab. The plus and minus buttons change the chosen
 * count and the displayed quantity, and report each change to the callback with the item id and
 * true or false. The owner can enable or disable the buttons, and the limits of zero and the owned
 * amount always apply.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TowerItemListController : MonoBehaviour {
    
  
    private const string ANIMATOR_ADD_TRIGGER = "add";
    private const string ANIMATOR_MINUS_TRIGGER = "minus";
    
    public Button addButton;
    public Button minusButton;
    public Text nameText;
    public Text descText;
    public Text useAmountText;
    public Animator numAnimator;
    public GameObject unifiedContainer;
    public GameObject plusIcon;

    private XPItemDM xpItemDM;
    private Action<string, bool> onXpItemUsedCb;
    private int maxItemAmount;
    /// <summary>
    /// Number of items chosen, kept between 0 and maxItemAmount by the button enabling.
    /// </summary>
    private int itemUsed;
    private UnifiedItemPrefabController unifiedItemController;

    public void Configure (XPItemDM xpDM, int amount, Action<string, bool> useCb) {
        // Resets a reused row, stopping any previous prefab initialisation and clearing the chosen
        // count.
        StopAllCoroutines();
        this.xpItemDM = xpDM;
        this.onXpItemUsedCb = useCb;
        this.maxItemAmount = amount;
        itemUsed = 0;
        this.useAmountText.text = string.Empty;
        this.nameText.text = Singleton<AppLocalization>.instance.Get(xpDM.name);
        this.descText.text = Singleton<AppLocalization>.instance.Get(xpDM.description);

        // A new unified prefab is created in unifiedContainer on every Configure.
        this.unifiedItemController = Singleton<UnifiedItemsUtility>.instance.InstantiateUnifiedPrefab (unifiedContainer);
        StartCoroutine(this.unifiedItemController.InitWithTreasureId(this.xpItemDM.xpItemId, LootType.XPITEM, this.maxItemAmount, false));

        EnableButtons();
    }

    public void OnAddXpItem () {
        Singleton<AudioFactory>.instance.PlaySfx("SND3224");
        itemUsed++;
        // The "+#" format turns 3 into "+3". For 0 it gives just "+", which
        // DisplayUseAmountProperly then clears.
        this.useAmountText.text = itemUsed.ToString("+#");
        // The displayed quantity goes down as items are chosen. Example: with 5 owned, choosing 2
        // shows 3 left.
        this.unifiedItemController.quantity--;
        EnableButtons();
        numAnimator.SetTrigger(ANIMATOR_ADD_TRIGGER);
        onXpItemUsedCb(xpItemDM.xpItemId, true);
    }

    public void OnRemoveXpItem () {
        Singleton<AudioFactory>.instance.PlaySfx("SND3227");
        itemUsed--;
        this.unifiedItemController.quantity++;
        this.useAmountText.text = itemUsed.ToString("+#");
        EnableButtons();
        numAnimator.SetTrigger(ANIMATOR_ADD_TRIGGER);
        onXpItemUsedCb(xpItemDM.xpItemId, false);
    }

    public void TryEnablePlusButton (bool enable) {
        // Plus works only while fewer than maxItemAmount are chosen, even when enable is true.
        addButton.interactable = enable && itemUsed < maxItemAmount;
    }

    public void TryEnableMinusButton (bool enable) {
        // Minus works only once at least one item is chosen.
        minusButton.interactable = enable && itemUsed > 0;
    }

    private void EnableButtons() {
        TryEnableMinusButton(true);
        TryEnablePlusButton(true);
        DisplayUseAmountProperly();
    }

    private void DisplayUseAmountProperly() {
        // The plus icon stands in for the count text when nothing is chosen.
        plusIcon.SetActive(itemUsed == 0);
        if (itemUsed == 0) {
            this.useAmountText.text = string.Empty;
        }
    }

    public void TryEnableButtons (bool shouldEnable) {
        if(shouldEnable) {
            EnableButtons();
            return;
        }
        // Disabling ignores the limits and turns both buttons off.
        minusButton.interactable = shouldEnable;
        addButton.interactable = shouldEnable;
        DisplayUseAmountProperly();
    }
}
