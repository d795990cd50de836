/*
 * Fills a fixed row of icon images with hero portraits, loading each texture before turning its
 * image on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public class TreasureCharactersPanel : MonoBehaviour
{

	public Image[] firstRowIcons;
	
	void DisableAllIcons()
	{
		for(int i = 0; i < firstRowIcons.Length; i++)
		{
			firstRowIcons[i].enabled = false;
		}
	}

	/// <summary>
	/// Icons fill in order; an unknown id is skipped and its icon slot stays disabled,
	/// and the next id is used for the next slot.
	/// </summary>
	public IEnumerator ConfigureHeroIcons(string[] heroIds)
	{
		DisableAllIcons ();

		int heroIdStartIndex = 0;
		// i walks the icon slots and heroIdStartIndex walks the ids, and the loop stops when
		// either runs out. With three slots and ids a, unknown, c, d: slot 0 shows a, slot 1 stays
		// off, slot 2 shows c, and d is unused.
		for (int i = 0; i < firstRowIcons.Length && heroIdStartIndex < heroIds.Length ; i++) {
			CharacterDM dm = GetCharacterDM(heroIds[heroIdStartIndex]);

			if( dm == null ){
				Log.Debug("Error: Character Hero Id not found : "+heroIds[heroIdStartIndex]);
				heroIdStartIndex++;
				continue;
			}

			Texture2DProxy tp = firstRowIcons[i].gameObject.AddComponent<Texture2DProxy>();
			CharacterDefinition cdef = CharacterDefinition.CreateDefinitionFromDm(dm);
			CharacterDefinition.IconAssetStruct ias = cdef.GetIconAssetVP();

			yield return StartCoroutine(tp.ChangeAssetCoroutine( ias.iconAssetName, ias.iconAssetBundle ));

			// The sprite covers the whole texture, with its pivot at the bottom-left corner.
			firstRowIcons[i].sprite = Sprite.Create(tp.texture,new Rect(0,0,tp.texture.width,tp.texture.height),Vector2.zero);
			firstRowIcons[i].enabled = true;

			heroIdStartIndex++;
		}

		yield break;
	}

	CharacterDM GetCharacterDM (string heroId)
	{
		CharacterDM dm = null;

		ClientDataModel.current.heroesDM.TryGetValue (heroId, out dm);

		return dm;
	}
}
