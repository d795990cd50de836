using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The first pointer drives scrolling. Extra pointers that arrive while two or more touches are
/// down wait in queuedData to take over.
/// </summary>
public class ScrollRectV2 : UnityEngine.UI.ScrollRect{

	private PointerEventData currentData;
	private List<PointerEventData> queuedData = new List<PointerEventData>();

	protected override void Start() {
		base.Start();

		// resize del content della lista così da avere una size fissa uguale all'orizzontale e/o verticale
		var gridLayoutGroup = content.GetComponent<GridLayoutGroup>();

		// In play mode only, grid cells are stretched to the viewport along the cross axis: height
		// when scrolling horizontally, width when vertically.
		if (gridLayoutGroup != null && Application.isPlaying)
		{
			if (horizontal)
				gridLayoutGroup.cellSize = new Vector2(gridLayoutGroup.cellSize.x, viewRect.rect.height);
			else if (vertical)
				gridLayoutGroup.cellSize = new Vector2(viewRect.rect.width, gridLayoutGroup.cellSize.y);
		}
	}

	public override void OnInitializePotentialDrag(PointerEventData data) {
		if(currentData == null || Input.touchCount <= 1) {
			currentData = data;
			base.OnInitializePotentialDrag(currentData);
		}
		else if(Input.touchCount >= 2) {
			queuedData.Add(data);
		}
	}

	public override void OnBeginDrag(PointerEventData data) {
		if(data.pointerId == currentData.pointerId) {
			base.OnBeginDrag(data);
		}
		else {
			// Another pointer takes over only once a single touch remains.
			if(Input.touchCount <= 1) {
				currentData = data;
				base.OnBeginDrag(data);
			}
		}
	}

	public override void OnDrag(PointerEventData data) {
		if(data.pointerId == currentData.pointerId) {
			base.OnDrag(data);
		}
		else {
			if(Input.touchCount <= 1) {
				currentData = data;
				base.OnDrag(data);
			}
		}
	}

	public override void OnEndDrag(PointerEventData data) {
		base.OnEndDrag(data);

		if(Input.touchCount >= 2) {
			// se era un di quelli in coda, eliminalo e basta 
			if(queuedData.Contains(data)) {
				queuedData.Remove(data);
			}
			else if(data == currentData && queuedData.Count > 0) {
				// se era quello corrente aggancia uno degli altri tocchi alla lista
				currentData = queuedData[0];
				queuedData.RemoveAt(0);
				// resetta il drag
				currentData.scrollDelta = Vector2.zero;
				currentData.pressPosition = currentData.position;
				OnBeginDrag(currentData);
			}
		}
		else {
			// se rimane solo un dito droppa l'aggancio alla lista e agisci con normalitÃ 
			queuedData.Clear();
		}
	}

}
