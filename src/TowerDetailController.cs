/*
 * Runs the tower detail panel. Configure wires TowerDetailRankUpController and
 * TowerDetailLevelUpController to UpdateAllUI, so any rank-up or level-up comes back through that
 * one method. UpdateAllUI stores the new definition, refreshes both sub-panels and tells the owner
 * about upgrades. The panel loads the tower's animated asset and fades in and out through a
 * CanvasGroup. After a level-up it floats text showing the stat gains.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class TowerDetailController : MonoBehaviour {

	public PrefabProxy prefabProxy;

	public GameObject loadingContainer;

	public CanvasGroup canvasGroup;

	public TowerDetailRankUpController rankUpController;
	public TowerDetailLevelUpController levelUpController;

	public Text statUpgradeText;

    public NotificationIconController globalNotificationIconController;

    private TowerDefinition tDef;
    private Action<TowerDefinition> onTowerUpgradeCallback;
    private Action onCloseCallback;

	public void Configure (TowerDefinition towerDefinition, Action<TowerDefinition> upgradeCb, Action onCloseCb) {

		// Stops any asset load or stat animation left over from a previously shown tower.
		StopAllCoroutines();

		onTowerUpgradeCallback = upgradeCb;

        onCloseCallback = onCloseCb;

        rankUpController.Init(UpdateAllUI);
		levelUpController.Init(towerDefinition, UpdateAllUI);
		
		// Must run before ChangeTowerAssetCoroutine starts, because that coroutine reads tDef for
		// the asset path.
		UpdateAllUI(towerDefinition);
		StartCoroutine(ChangeTowerAssetCoroutine());
		
		statUpgradeText.gameObject.SetActive(false);
	}

	private IEnumerator ChangeTowerAssetCoroutine () {
		loadingContainer.SetActive(true);
		yield return StartCoroutine(prefabProxy.ChangeAssetCoroutine(tDef.towerDM.assetPath, tDef.towerDM.bundleId, -1, true));
		loadingContainer.SetActive(false);
		// Puts the loaded asset on the UI layer and gives it sorting order 1 so it is drawn over
		// the panel.
		prefabProxy.Prefab.gameObject.layer = LayerMask.NameToLayer("UI");
		
		prefabProxy.Prefab.GetComponent<MeshRenderer>().sortingOrder = 1;

		SkeletonAnimation anim = prefabProxy.Prefab.GetComponent<SkeletonAnimation>();
		anim.loop = true;
		anim.AnimationName = EntityAnimation.idle_01.ToString();
	}

	private void UpdateAllUI (TowerDefinition towerDefinition, bool fromRankUp = false, bool fromLevelUp = false) {

		// This must start before tDef is reassigned below. The coroutine runs up to its first
		// yield at once, so it compares the new stats with the old tDef.
		if(fromLevelUp) {
			StartCoroutine(AnimateStatsCoroutine(towerDefinition));
		}

		// The owner is told only about real upgrades, not about the first fill from Configure.
		if (fromRankUp || fromLevelUp) {
	        onTowerUpgradeCallback.Invoke(towerDefinition);
	    }
       

		tDef = towerDefinition;

		rankUpController.UpdateUI(tDef, fromRankUp);
		levelUpController.UpdateUI(tDef);

        if (this.globalNotificationIconController != null)
            globalNotificationIconController.UpdateDisplay();
	}

	private IEnumerator AnimateStatsCoroutine(TowerDefinition  towerDefinition) {
		// Example: old hp 120 and new hp 150 give +30. Only increases get a text, and the texts
		// are shown one after another.
		int diffHp = towerDefinition.hp - tDef.hp;
		int diffPow = towerDefinition.pow - tDef.pow;
		// The sound plays whenever either stat changed, even if no increase text follows.
		if(diffHp == 0 && diffPow == 0) {
			yield break;
		}

		Singleton<AudioFactory>.instance.PlaySfx("SND3231");

		List<string> textsToShow = new List<string>();
		if(diffHp > 0) {
			textsToShow.Add(Singleton<AppLocalization>.instance.Get("Tower_Hp")+"+"+diffHp);
		}

		if(diffPow > 0) {
			textsToShow.Add(Singleton<AppLocalization>.instance.Get("Tower_Pow")+"+"+diffPow);
		}

		foreach (string text in textsToShow)
		{
			yield return StartCoroutine(TowerUpgradeStatTextMovement(text));
		}

	}

    public void OpenClose (bool show, bool immediate = false) {
        // The close callback fires at once, before any fade.
        if (!show && onCloseCallback != null) {
            onCloseCallback.Invoke();
        }

        if(immediate) {
            canvasGroup.gameObject.SetActive(show);
            return;    
        }

		// Runs on InitializationManager, so the fade can go on even if this object is inactive.
		Singleton<InitializationManager>.instance.StartCoroutine(OpenCloseCoroutine(show));
	}

	private IEnumerator OpenCloseCoroutine (bool show) {
		if( canvasGroup == null ) {
			yield break;
		}

		// The fade starts fully transparent when showing and fully opaque when hiding.
		float alpha = (show) ? 0.0f : 1.0f;
		
		canvasGroup.alpha = alpha;
		
		if (show && !canvasGroup.gameObject.activeInHierarchy) {
			canvasGroup.gameObject.SetActive(true);
		}

		if(prefabProxy != null && prefabProxy.Prefab != null) {
			prefabProxy.Prefab.SetActive(show);
		}

		float alphaTarget = (show) ? 1.0f : 0.0f;
		// The fade lasts one third of WorldMapUIManager.TRANSITION_TIME. Each frame alpha moves
		// toward the target by a factor of 15 times the frame time.
		float counter = WorldMapUIManager.TRANSITION_TIME / 3.0f;

		while(counter > 0f) {
			// Checked every frame, because the group can be destroyed while the fade is running.
			if( canvasGroup == null ) {
                yield break;
			}
			alpha = Mathf.Lerp (alpha,alphaTarget, 15.0f * Time.deltaTime);
			canvasGroup.alpha = alpha;

			counter -= Time.deltaTime;
			yield return new WaitForEndOfFrame();
		}
		if(canvasGroup == null) {
            yield break;
		}
		// Alpha is reset to 1 even when hiding. The deactivation that follows hides the panel, and
		// it opens opaque the next time.
		canvasGroup.alpha = 1f;

        canvasGroup.gameObject.SetActive(show);
	}

    private IEnumerator TowerUpgradeStatTextMovement (string text) {

		statUpgradeText.text = text;
		statUpgradeText.gameObject.SetActive(true);

		Transform t = statUpgradeText.gameObject.transform;
		Vector3 currentPos = t.localPosition;

        // The text always starts at local y 0 and eases toward y 100 for one third of
        // TRANSITION_TIME. It then holds for 0.25 s and hides.
        currentPos.y = 0;
		
		t.localPosition = currentPos;

        float targetYPos = 100f;
        
        float counter = WorldMapUIManager.TRANSITION_TIME / 3f;

        while( counter > 0f ) {
            currentPos.y = Mathf.Lerp (currentPos.y, targetYPos, 15.0f * Time.deltaTime);
            t.localPosition = currentPos;
            counter -= Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

		yield return new WaitForSeconds(0.25f);

		statUpgradeText.gameObject.SetActive(false);
	}
}
