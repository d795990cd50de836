/*
 * Turns on the loot effects and the matching loot icon for each normal or special loot, and counts
 * both kinds together in one label.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class StageLootUIController : MonoBehaviour
{
	public GameObject backgEffect;
	public GameObject glowEffect;
	public GameObject normalLoot;
	public GameObject specialLoot;
	public Text quantityText;
	
	private int qty = 0;

	public void AddNormalLoot()
	{
		backgEffect.SetActive(true);
		glowEffect.SetActive(true);
		normalLoot.SetActive(true);

		UpdateCounter();
	}
	
	public void AddSpecialLoot()
	{
		backgEffect.SetActive(true);
		glowEffect.SetActive(true);
		specialLoot.SetActive(true);
		
		UpdateCounter();
	}

	private void UpdateCounter()
	{
		// The count never resets: after two normal loots and one special loot, the label reads X3.
		qty ++;
		quantityText.text = "X" + qty;
		
		if (!quantityText.gameObject.activeSelf) quantityText.gameObject.SetActive(true);
	}
}
