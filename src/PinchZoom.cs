/*
 * Pinch-to-zoom for a scroll view's content, run as a coroutine started on enable. While the game
 * is not paused and the level has started, each frame with exactly two touches compares the finger
 * distance with the previous frame's. The content is scaled toward a minimum width or a maximum
 * scale of maxZoomLimit. Horizontal scrolling is turned off for that frame, and the scroll
 * position is kept within 0 to 1.
 */
using UnityEngine.UI;
using UnityEngine;
using System.Collections;


public class PinchZoom : MonoBehaviour 
{
	public RectTransform elementsContainer;
	public ScrollRect scRect;
	public int widthMinLimit;
	/// <summary>
	/// The maximum scale; at 1 the content is shown at its full sizeDelta width.
	/// </summary>
	private float maxZoomLimit = 1f;
	private float orthoZoomSpeed;
	/// <summary>
	/// Zoom step per unit of pinch change, capped again by half the gap that remains to the limit.
	/// </summary>
	public float orthoZoomSpeedMax = 0.01f;

	void OnEnable()
	{
		StartCoroutine (SoftPinch ());
	}

	private IEnumerator SoftPinch()
	{
		// Waits one frame at a time until a ScrollRect is assigned.
		while (scRect == null)
		{
			yield return null;
		}

		while (true) 
		{
			if (Singleton<MiniGameRealTime>.instance.isInPause) {
				yield return null;
				continue;
			}

			if (Input.touchCount == 2 && DisposableSingleton<LevelManager>.instance.status == LevelManager.LevelStatus.STARTED)
			{
				scRect.horizontal = false;

				scRect.StopMovement();

				// Store both touches.
				Touch touchZero = Input.GetTouch(0);
				Touch touchOne = Input.GetTouch(1);
				// Find the position in the previous frame of each touch.
				Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
				Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
				// Find the magnitude of the vector (the distance) between the touches in each frame.
				float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
				float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;
				// Find the difference in the distances between each frame.
				float deltaMagnitudeDiff = -(prevTouchDeltaMag - touchDeltaMag) / 5;

				Log.Debug("deltaMagnitudeDiff: " + deltaMagnitudeDiff);

				// Zooming in needs a change of at least 0.1, but any decrease at all floors below
				// zero and zooms out.
				if (Mathf.FloorToInt(deltaMagnitudeDiff * 10) > 0) 		
				{
					var widthMaxLimit = maxZoomLimit * elementsContainer.sizeDelta.x; 

					if (elementsContainer.localScale.x * elementsContainer.sizeDelta.x < widthMaxLimit) 
					{
						orthoZoomSpeed = Mathf.Min (Mathf.Abs ((widthMaxLimit / elementsContainer.sizeDelta.x - elementsContainer.localScale.x) / 2), Mathf.Abs (deltaMagnitudeDiff) * orthoZoomSpeedMax);

						elementsContainer.localScale += new Vector3 (orthoZoomSpeed, orthoZoomSpeed, 0f);
					}
					else
					{
						elementsContainer.localScale = new Vector3(widthMaxLimit/ elementsContainer.sizeDelta.x, widthMaxLimit/ elementsContainer.sizeDelta.x, widthMaxLimit/ elementsContainer.sizeDelta.x);
					}
				} 
				else if (Mathf.FloorToInt(deltaMagnitudeDiff * 10) < 0) 
				{

					if (elementsContainer.localScale.x * elementsContainer.sizeDelta.x > widthMinLimit) 
					{
						orthoZoomSpeed = Mathf.Min (Mathf.Abs ((widthMinLimit / elementsContainer.sizeDelta.x - elementsContainer.localScale.x)/2), Mathf.Abs (deltaMagnitudeDiff) * orthoZoomSpeedMax);

						elementsContainer.localScale -= new Vector3 (orthoZoomSpeed, orthoZoomSpeed, 0f);
					}
					else
					{
						elementsContainer.localScale = new Vector3(widthMinLimit/ elementsContainer.sizeDelta.x, widthMinLimit/ elementsContainer.sizeDelta.x, widthMinLimit/ elementsContainer.sizeDelta.x);
					}
				}

				// limitare il pan
				if (scRect != null) {

					if (scRect.horizontalNormalizedPosition < 0) {
						scRect.horizontalNormalizedPosition = 0f;
					} else if (scRect.horizontalNormalizedPosition > 1) {
						scRect.horizontalNormalizedPosition = 1f;
					} else {
						// Writes the value back through the setter, which places the content again
						// after the scale change.
						scRect.horizontalNormalizedPosition = scRect.horizontalNormalizedPosition;
					}

					scRect.StopMovement ();
				}
			}

			yield return null;

			// Runs in the frame after a pinch, so horizontal scrolling is off only while two
			// fingers stay down.
			scRect.horizontal = true;
		}

	}

	/// <summary>
	/// Snaps the scale on all three axes to the minimum width limit.
	/// </summary>
	public void SetOnMaxZoomOut()
	{
		elementsContainer.localScale = new Vector3(widthMinLimit/ elementsContainer.sizeDelta.x, widthMinLimit/ elementsContainer.sizeDelta.x, widthMinLimit/ elementsContainer.sizeDelta.x);
	}
}
