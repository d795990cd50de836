/*
 * Fades a task tab's label to inactiveAlpha and hides the graphic's children when its Toggle is
 * off, and shows them at full alpha when it is on.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class PlayerTaskToggleController : MonoBehaviour
{
	public Text label;
	[Range(0f, 1f)] public float inactiveAlpha;

	private Toggle toggle;

	private void Awake()
	{
		toggle = GetComponent<Toggle>();
	}

	public void OnChange()
	{
		toggle.graphic.gameObject.SetChildrenActive(toggle.isOn);
		var c = label.color;
		c.a = toggle.isOn ? 1 : inactiveAlpha;
		label.color = c;
	}
}
