/*
 * Holds inspector references to a mini-game scenario's tower, unit and scenery transforms, scroll
 * rect, chunk images and sky and ground colours; no logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class MiniGameScenarioReferencesController : MonoBehaviour {

	public Transform heroTowerTransform;
	public Transform enemyTowerTransform;
	public Transform heroesTransform;
	public Transform enemiesTransform;
	public Transform ForegroundElementsTransform;
	public Transform BackgroundElementsTransform;
	public ScrollRect scRect;
	public Image[] sortedChunksImages;
	public Color skyColor;
	public Color groundColor;
}
