/*
 * Drives one rank-up requirement slot. Configure shows a treasure's icon, the owned/required count
 * and a completed mark, or hides the slot's contents and disables its button when no requirement
 * is given. Clicking opens a how-to-get popup for that treasure, carrying the tower for analytics.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TowerRankUpItemController : MonoBehaviour
{
    public Text amountText;
    public Image image;
    public GameObject objectsContainer;
    public GameObject completedContainer;
    public GameObject glowContainer;
    public Button treasureButton;

    private TreasureDM treasureDM;
    private TowerDefinition towerDefinition;

    public void Configure(RankUpReqDetailDM rankUpDM, TowerDefinition tDef = null, int userAmount = 0, bool fromRankUp = false)
    {
        // Stops any icon load started by an earlier Configure, so a slower stale load cannot
        // overwrite the new sprite.
        StopAllCoroutines();

        towerDefinition = tDef;

        // The glow is only ever switched off here; calls coming from a rank-up leave it as it is.
        if (!fromRankUp)
        {
            glowContainer.SetActive(false);
        }

        treasureButton.enabled = rankUpDM != null;

        objectsContainer.SetActive(rankUpDM != null);

        if (rankUpDM == null) return;

        treasureDM = ClientDataModel.current.treasuresDM.TryGetValue(rankUpDM.treasureId);

        StartCoroutine(ChangeAsset(rankUpDM));

        amountText.text = userAmount + "/" + rankUpDM.amount;

        // The slot is marked complete once the owned amount meets or exceeds the required amount,
        // for example 5/5 or 6/5.
        completedContainer.SetActive(rankUpDM.amount <= userAmount);
    }

    private System.Collections.IEnumerator ChangeAsset(RankUpReqDetailDM rankUpDM)
    {
        var tp = image.gameObject.AddComponent<Texture2DProxy>();
        yield return StartCoroutine(tp.ChangeAssetCoroutine(treasureDM.assetPath, treasureDM.bundleId));
        // The sprite spans the whole loaded texture, with its pivot at the bottom-left corner
        // (Vector2.zero).
        image.overrideSprite = Sprite.Create(tp.texture, new Rect(0, 0, tp.texture.width, tp.texture.height), Vector2.zero);
    }

    public void OnTreasureClick()
    {
        if (treasureDM == null) return;

        Singleton<AudioFactory>.instance.PlaySfx("SND3201");

        HowToGetPopupController.AnalyticContainer analyticContainer = new HowToGetPopupController.AnalyticContainer();
        analyticContainer.treasureType = HowToGetPopupController.AnalyticTreasureType.TREASURE;
        analyticContainer.towerDefinition = towerDefinition;

        // Passes the displayed owned/required text through to the popup.
        var howToGetPopupModel = PopupModelBuilder.HowToGetModel(treasureDM.id, LootType.TREASURE, amountText.text, analyticContainer);

        PopupManager.ShowPopup(howToGetPopupModel);
    }
}
