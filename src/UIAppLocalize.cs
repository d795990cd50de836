/*
 * Replaces a Text's content with the localized string for its key, on Awake, on OnEnable and
 * whenever OnLocalize is invoked.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UIAppLocalize : MonoBehaviour
{
	public string key;

	private bool awaken;

	protected Text lbl;

	private void OnLocalize()
	{
		Localize();
	}

	private void OnEnable()
	{
		Localize();
	}

	protected virtual void Awake()
	{
		lbl = GetComponent<Text>();
		if (lbl == null)
		{
			Log.Error("Trying to localize by component without a Text element in object!!");
		}
		else
		{
			awaken = true;
			Localize();
		}
	}

	public virtual void Localize()
	{
		AppLocalization instance = Singleton<AppLocalization>.instance;
		if (!awaken || instance == null)
		{
			Log.Warning("Cannot localize this element! name: " + gameObject.name + ", awaken? " + awaken + ", loc is null? " + (instance == null));
		}
		else
		{
			// With no key set, the label's current text becomes the key and is kept, so later
			// calls translate that first text and not its translation.
			if (string.IsNullOrEmpty(key) && lbl != null)
			{
				key = lbl.text;
			}
			string text = (!string.IsNullOrEmpty(key)) ? instance.Get(key) : string.Empty;
			if (lbl != null)
			{
				lbl.text = text;
			}
		}
	}
}
