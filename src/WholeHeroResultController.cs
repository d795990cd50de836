/*
 * Shows a won or hired hero: rarity stars, name and localized description, plus the hero's
 * animated asset loaded in the background. Awake hides the labels. ConfigureHero fills them at
 * once and reveals them unless the new-hire animation is requested. GetHeroAsset loads, scales and
 * animates the skeleton, then raises IsDisplayFinished.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
public class WholeHeroResultController : MonoBehaviour
{
	[SerializeField]
	private Transform centeredHeroTransform;
	public CollectionRarityStarsLogic currentRarityStarsLogic;
	public GameObject heroAvatarLoadingIcon;
	public GameObject heroImageObject;
	public Text heroName;
	public Text heroDesc;
	public Text heroDisclaimer;
	
	private bool displayFinished = false;
	private GameObject assetObj = null;
	private SkeletonAnimation heroAssetSkeleton;
	private PrefabProxy heroProxyComponent;
	private CharacterDM heroDM;
	
	/// <summary>
	/// Becomes true only after the hero asset is loaded and its animation set; callers can poll it.
	/// </summary>
	public bool IsDisplayFinished {
		get { return displayFinished; }
	}
	
	public void Awake()
	{
		currentRarityStarsLogic.gameObject.SetActive(false);
		heroName.gameObject.SetActive(false);
		heroDisclaimer.gameObject.SetActive(false);
		heroDesc.gameObject.SetActive(false);
	}
	
	public void ConfigureHero(CharacterDM heroDModel, bool useNewHireAnimation = false)
	{
		if(heroDModel == null) return;
		
		heroDM = heroDModel;
		// Each call to ConfigureHero adds another proxy component.
		heroProxyComponent = heroImageObject.AddComponent<PrefabProxy>();
		
		StartCoroutine(GetHeroAsset(useNewHireAnimation));
		
		currentRarityStarsLogic.Init();
		currentRarityStarsLogic.ShowCurrentRarityStars(heroDM.characterRarity);
		heroName.text = heroDM.characterName;
		heroDesc.text = Singleton<AppLocalization>.instance.Get(heroDM.characterDescription);
		
		if(!useNewHireAnimation)
		{
			currentRarityStarsLogic.gameObject.SetActive(true);
			heroName.gameObject.SetActive(true);
			heroDesc.gameObject.SetActive(true);
		}
		
		// For a hero the user already owned, the disclaimer replaces the description and is shown
		// even with the new-hire animation. The power amount comes from the rarity entry matching
		// the hero's rarity. If several match, the last one enumerated wins, and it stays 0 when
		// none does. The amount and the hero name are format arguments 0 and 1.
		if(Singleton<UserProfileManager>.instance.userProfile.UserAlreadyHadThisHero(heroDModel.characterId))
		{
			int powerAmount = 0;
			foreach(HeroPowerRarityDM rarityDM in ClientDataModel.current.heroPowerRaritiesDM.Values)
			{
				if(rarityDM.characterRarity.Equals(heroDModel.characterRarity))
				{
					powerAmount = rarityDM.treasureConversionAmount;
				}
			}
			
			heroDisclaimer.text = string.Format(Singleton<AppLocalization>.instance.Get("hero_already_unlocked"),powerAmount,heroDModel.characterName);
			
			heroDesc.gameObject.SetActive(false);
			heroDisclaimer.gameObject.SetActive(true);
		}
		else if(useNewHireAnimation)
		{
			currentRarityStarsLogic.gameObject.SetActive(false);
			heroName.gameObject.SetActive(false);
			heroDesc.gameObject.SetActive(false);
		}
	}
	
	public void HideHero()
	{
		currentRarityStarsLogic.gameObject.SetActive(false);
		heroName.gameObject.SetActive(false);
		heroDisclaimer.gameObject.SetActive(false);
		heroDesc.gameObject.SetActive(false);
		
		// Nothing to hide if called before the hero asset finished loading, since assetObj is set only then.
		if(assetObj != null) assetObj.SetActive(false);
	}
	
	private IEnumerator GetHeroAsset(bool useNewHireAnimation)
	{
		heroAvatarLoadingIcon.SetActive( true );
		
		if ( assetObj != null) assetObj.SetActive( false );
		
		yield return StartCoroutine(heroProxyComponent.ChangeAssetCoroutine(heroDM.assetName,heroDM.asset2dAssetBundleId,-1,true));
		
		assetObj = heroProxyComponent.Prefab;
		assetObj.layer = LayerMask.NameToLayer("UI");
		// Without the new-hire animation, x and y are 1.6 times the character size, so a size of
		// 1.5 gives 2.4 by 2.4 by 1. With it, the asset copies the centered transform's scale and
		// position.
		assetObj.transform.localScale = useNewHireAnimation ? centeredHeroTransform.localScale : new Vector3(heroDM.characterSize * 1.6f, heroDM.characterSize * 1.6f, 1);
		assetObj.transform.localPosition = useNewHireAnimation ? centeredHeroTransform.localPosition : Vector3.zero;
		heroAvatarLoadingIcon.SetActive( false );
		assetObj.SetActive( true );
		
		MeshRenderer mr  = assetObj.GetComponent<MeshRenderer>();
		mr.sortingOrder = 2; //Only needed to appear above the stars
		
		heroAssetSkeleton = assetObj.GetComponent<SkeletonAnimation>();
		
		heroAssetSkeleton.loop = true;
		// Loops the victory animation for a new hire and the idle animation otherwise.
		heroAssetSkeleton.AnimationName = useNewHireAnimation? EntityAnimation.victory_01.ToString() : EntityAnimation.idle_01.ToString();
		
		displayFinished = true;
	}
}
