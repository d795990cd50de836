/*
 * Fills the extra stats panel from a tower definition: the upgrade rank is shown 1-based and the
 * energy refill ratio as a number with two decimals.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowerDetailMoreStats : MonoBehaviour {

	public Text nameText;
	public Text levelText;
	public Text upgradeText;

	public Text powText;
	public Text energyText;
	public Text energyRefillText;
	public Text skillText;
	public Text hpText;

	public void SetTower (TowerDefinition tDef) {
		nameText.text = Singleton<AppLocalization>.instance.Get(tDef.towerDM.towerName);
		levelText.text = tDef.level.ToString();
		upgradeText.text = (tDef.upgradeLevel+1).ToString();
		powText.text = tDef.pow.ToString();
		energyText.text = tDef.energyCap.ToString();
        energyRefillText.text = tDef.energyRefillRatio.ToString("N2");
		// The skill shown comes from towerDM.skillId, which can differ from the skill that the
		// level-up section reads from the current upgrade data.
		skillText.text = Singleton<AppLocalization>.instance.Get(ClientDataModel.current.skillsDM [tDef.towerDM.skillId].skillName);
		hpText.text = tDef.hp.ToString();
	}
}
