using System;
using UnityEngine.UI;

/// <summary>
/// Switches to singularKey when the reference count reads exactly "1", otherwise uses the original
/// key.
/// </summary>
public class UIAppLocalizeSingular : UIAppLocalize
{
	public string singularKey;

	public Text referenceLabel;

	private string cachedKey;

	private string cachedReference;

	protected override void Awake()
	{
		// The key is stored after the base Awake, which sets an empty key to the label's
		// design-time text; stored before, an empty key would later read the translated text.
		base.Awake();
		cachedKey = key;
	}

	public override void Localize()
	{
		if (!string.IsNullOrEmpty(cachedReference))
		{
			key = ((!(cachedReference == "1")) ? cachedKey : singularKey);
		}
		base.Localize();
	}

	private void Update()
	{
		// Relocalizes only when the reference label's text changes.
		if (referenceLabel != null && cachedReference != referenceLabel.text)
		{
			cachedReference = referenceLabel.text;
			Localize();
		}
	}

	public void Localize(int val)
	{
		// A linked reference label owns the count, so an explicit value is refused.
		if (referenceLabel != null)
		{
			Log.Warning("Can't localize because a reference label is assigned to {0}", new object[1]
			{
				referenceLabel.name
			});
			return;
		}
		cachedReference = val.ToString();
		Localize();
		if (lbl != null)
		{
			// The localized string takes the count as placeholder {0}, e.g. "{0} coins" with 5
			// becomes "5 coins".
			lbl.text = string.Format(lbl.text, val);
		}
	}
}
