using System.Collections.Generic;
using LocalDataModel;
using UnityEngine;

/// <summary>
/// The game's texts by key, in the current language. Two sources are looked up, in this order:
/// the data model's localization tables (filled by CreateLocalizations when a data model is post
/// processed) and the local localization asset that LocalDataModelManager loads at start (the
/// texts needed before any data model is there, whose keys are stored lower case). A key found in
/// neither is returned as it is. A translation left empty for the current language falls back to
/// English.
/// </summary>
public class AppLocalization : Singleton<AppLocalization>
{
	private static readonly SystemLanguage DefaultLanguage = SystemLanguage.English;

	private SystemLanguage _currentLanguage = SystemLanguage.Unknown;

	/// <summary>
	/// Texts of the data model by key; the later tables of CreateLocalizations win on a repeated
	/// key.
	/// </summary>
	private Dictionary<string, LocalizationDM> localizations = new Dictionary<string, LocalizationDM>();

	/// <summary>
	/// The language texts are given in: one of the six translated ones (English, Spanish,
	/// German, French, Italian, Portuguese). Before any SetLanguage it is the device's language,
	/// or English when the device's is not one of them.
	/// </summary>
	public SystemLanguage currentLanguage
	{
		get
		{
			if (_currentLanguage == SystemLanguage.Unknown)
			{
				SetLanguage();
			}
			return _currentLanguage;
		}
	}

	/// <summary>
	/// Back to the device's language (English when it has no translation).
	/// </summary>
	public void SetLanguage()
	{
		SetLanguage(Application.systemLanguage);
	}

	public void SetLanguage(SystemLanguage language)
	{
		switch (language)
		{
			case SystemLanguage.English:
			case SystemLanguage.Spanish:
			case SystemLanguage.German:
			case SystemLanguage.French:
			case SystemLanguage.Italian:
			case SystemLanguage.Portuguese:
				_currentLanguage = language;
				break;
			default:
				_currentLanguage = DefaultLanguage;
				break;
		}
		Log.Info("AppLocalization: language set to {0}", _currentLanguage);
	}

	/// <summary>
	/// Takes the texts of every localization table of the data model (the general one, then the
	/// character descriptions, towers, catchphrases, tutorial, treasures, dialogs and stage
	/// names). Texts of an earlier data model are dropped.
	/// </summary>
	public void CreateLocalizations(ClientDataModel dataModel)
	{
		localizations = new Dictionary<string, LocalizationDM>();
		if (dataModel == null)
		{
			return;
		}

		AddTable(dataModel.localizationsDM);
		AddTable(dataModel.characterDescLocalizationsDM);
		AddTable(dataModel.towersLocalizationsDM);
		AddTable(dataModel.catchphrasesLocalizationsDM);
		AddTable(dataModel.tutorialLocalizationsDM);
		AddTable(dataModel.treasuresLocalizationsDM);
		AddTable(dataModel.dialogsLocalizationsDM);
		AddTable(dataModel.stageNamesLocalizationsDM);

		Log.Debug("AppLocalization: {0} texts from the data model", localizations.Count);
	}

	private void AddTable(Dictionary<string, LocalizationDM> table)
	{
		if (table == null)
		{
			return;
		}
		foreach (KeyValuePair<string, LocalizationDM> kvp in table)
		{
			if (kvp.Value == null)
			{
				continue;
			}
			// The table's key is the text's key; a row that only carries it in its id field is
			// found by that too.
			string key = !string.IsNullOrEmpty(kvp.Key) ? kvp.Key : kvp.Value.id;
			if (!string.IsNullOrEmpty(key))
			{
				localizations[key] = kvp.Value;
			}
		}
	}

	/// <summary>
	/// The text of the key in the current language; the key itself when no source has it. A
	/// null key gives an empty string.
	/// </summary>
	public string Get(string key)
	{
		if (key == null)
		{
			return string.Empty;
		}

		LocalizationDM dm;
		if (localizations.TryGetValue(key, out dm))
		{
			return Pick(currentLanguage, dm.en, dm.es, dm.de, dm.fr, dm.it, dm.br);
		}

		LocalLocalizationDM local = FindLocal(key);
		if (local != null)
		{
			return Pick(currentLanguage, local.en, local.es, local.de, local.fr, local.it, local.br);
		}

		return key;
	}

	private static LocalLocalizationDM FindLocal(string key)
	{
		LocalDataModelManager manager = Singleton<LocalDataModelManager>.instance;
		if (manager == null || manager.db == null || manager.db.localizations == null)
		{
			return null;
		}

		LocalLocalizationDM local;
		if (manager.db.localizations.TryGetValue(key, out local) ||
			manager.db.localizations.TryGetValue(key.ToLower(), out local))
		{
			return local;
		}
		return null;
	}

	private static string Pick(SystemLanguage language, string en, string es, string de, string fr, string it, string br)
	{
		string text;
		switch (language)
		{
			case SystemLanguage.Spanish: text = es; break;
			case SystemLanguage.German: text = de; break;
			case SystemLanguage.French: text = fr; break;
			case SystemLanguage.Italian: text = it; break;
			case SystemLanguage.Portuguese: text = br; break;
			default: text = en; break;
		}
		if (string.IsNullOrEmpty(text))
		{
			text = en;
		}
		return text ?? string.Empty;
	}
}
