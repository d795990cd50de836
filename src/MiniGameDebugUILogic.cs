/*
 * Shows a debug panel of the enemy's state during a mini game. Init fills in the deck and power
 * labels and shows the panel. After that, Update reads the enemy player and the IA mood every
 * frame. Callers push the other two labels through UpdatePerformAction and UpdateLastResourceCost
 * whenever an action is performed or a resource cost is spent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MiniGameDebugUILogic : DisposableSingleton<MiniGameDebugUILogic>
{
    public GameObject content;
    
    public Text enemyPowerValue;
    public List<Text> enemyDeck;
    public Text enemyCurrentResource;
    public Text enemyLastResourceUsed;
    public Text enemyResourceCap;
    public Text enemyCurrentMood;
    public Text enemyPerformActionMood;
    public Text enemyLastChoosenAction;

    private Player enemyPlayer;
    private bool isSet;

    public void Init(Player enemy, float power)
    {
        this.enemyPlayer = enemy;
        // Each deck card writes into the Text slot with the same index, so enemyDeck needs at
        // least as many entries as the deck has cards.
        for(int i = 0; i < enemyPlayer.deck.Count; ++i)
        {
            enemyDeck[i].text = enemyPlayer.deck[i].characterDefinition.characterDM.characterName + ", cost: " + enemyPlayer.deck[i].characterDefinition.batteryCost.ToString() + ", type: " + enemyPlayer.deck[i].characterDefinition.characterDM.characterClass.ToString();
        }
        enemyPowerValue.text = power.ToString();

        content.SetActive(true);

        this.isSet = true;
    }

    void Update()
    {
        // Until Init has stored enemyPlayer there is nothing to read, so the per-frame refresh
        // waits for this flag.
        if (this.isSet)
        {
            this.enemyCurrentMood.text = IA.instance.currentMood.ToString();
            // When no cap data is present, the cap label keeps whatever text it last had.
            if (this.enemyPlayer.resourceController.resourceCapDM != null)
            {
                this.enemyResourceCap.text = this.enemyPlayer.resourceController.resourceCapDM.cap.ToString();
            }
            this.enemyCurrentResource.text = this.enemyPlayer.currentResources.ToString();
        }
    }

    public void UpdatePerformAction(IAAction action)
    {
        this.enemyPerformActionMood.text = action.ToString();
    }

    public void UpdateLastResourceCost(int cost, IAAction action)
    {
        this.enemyLastResourceUsed.text = cost.ToString();
        this.enemyLastChoosenAction.text = action.ToString();
    }
}
