/*
 * Scales an HP bar's height by a 0–100 percentage of the height recorded in Start. For example, 50
 * gives half that height.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowerHpBarController : MonoBehaviour {

	public Image barHpImage;
	private float originalHbBarHeight;

	// Use this for initialization
	void Start () {
		originalHbBarHeight = barHpImage.rectTransform.sizeDelta.y;
	}

	/// <summary>
	/// The percentage is read on a 0–100 scale, and the bar width is left unchanged.
	/// </summary>
	public void setHpBarPercentage(float percentage){
		barHpImage.rectTransform.sizeDelta = new Vector2 (barHpImage.rectTransform.sizeDelta.x, percentage*originalHbBarHeight/100);
	}
}
