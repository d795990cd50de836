/*
 * Fills the versus loading screen in two phases. StartConfigure fills the local player's picture,
 * name, level and league right away, and hides the enemy side behind a loading indicator. It then
 * polls every frame until FinishConfigure supplies the match model. After that it shows both deck
 * powers and the enemy's league, picture, name and level. StartConfigure clears the model when it
 * starts, so FinishConfigure must come after StartConfigure has begun for the current match.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class LoadingVsController : Singleton<LoadingVsController>
{
    public Image heroPlayerImage;
    public Text heroPlayerName;
    public Text heroPlayerLevel;
    public Image heroPlayerLeague;
    public Text heroPlayerPower;

    public Image enemyPlayerImage;
    public Sprite enemyPlayerImageDefaultSprite;
    public Text enemyPlayerName;
    public Text enemyPlayerLevel;
    public Text enemyPlayerPower;
    public Image enemyPlayerLeague;

    public GameObject enemyPlayerLoading;

    /// <summary>
    /// Lets the scene-authored enemy sprite be captured as the default only on the first run.
    /// </summary>
    private bool defaultImageSpriteSet = false;

    private MiniGameSceneModel model = null;

    public IEnumerator StartConfigure()
    {
        model = null;

        if (!defaultImageSpriteSet)
        {
            enemyPlayerImageDefaultSprite = enemyPlayerImage.sprite;
            defaultImageSpriteSet = true;
        }

        Singleton<AssetInstantiatorHelper>.instance.ConfigureUserPicture(heroPlayerImage, false);
        heroPlayerName.text = Singleton<UserProfileManager>.instance.userProfile.GetPlayerName();
        heroPlayerLevel.text = Singleton<UserProfileManager>.instance.userProfile.basicUserData.level.ToString();
        heroPlayerPower.text = string.Empty;

        enemyPlayerImage.gameObject.SetActive(false);
        enemyPlayerLoading.SetActive(true);
        enemyPlayerName.text = string.Empty;
        enemyPlayerLevel.text = string.Empty;
        enemyPlayerPower.text = string.Empty;

        yield return StartCoroutine(PlayerProfileUtil.instance.GetPlayerLeagueIcon((int)Singleton<UserProfileManager>.instance.userProfile.basicUserData.arenaPoints, heroPlayerLeague.gameObject, _sprite =>
        {
            heroPlayerLeague.overrideSprite = _sprite;
        }));

        // Polls once per frame with no timeout until FinishConfigure sets the model.
        while (model == null)
            yield return null;

        heroPlayerPower.text = Singleton<AppLocalization>.instance.Get("power") + ": " + Mathf.Round(model.heroDeckPower);

        yield return StartCoroutine(PlayerProfileUtil.instance.GetPlayerLeagueIcon(model.enemyAPPoints, enemyPlayerLeague.gameObject, _sprite =>
        {
            enemyPlayerLeague.overrideSprite = _sprite;
        }));

        // Without a URL the default sprite is used; a download that yields a null sprite leaves
        // overrideSprite unchanged.
        if (!string.IsNullOrEmpty(model.enemyPicUrl))
        {
            yield return StartCoroutine(PlayerProfileUtil.instance.GetPlayerSprite(model.enemyPicUrl, _sprite =>
            {
                if (_sprite != null)
                    enemyPlayerImage.overrideSprite = _sprite;
            }));
        }
        else
        {
            enemyPlayerImage.overrideSprite = enemyPlayerImageDefaultSprite;
        }
        // The enemy picture is revealed and the sound played only after the league and picture
        // loads have both finished.
        enemyPlayerImage.gameObject.SetActive(true);
        Singleton<AudioFactory>.instance.PlaySfx("SND0203");

        enemyPlayerLoading.SetActive(false);
        enemyPlayerName.text = model.enemyName;
        enemyPlayerLevel.text = model.enemyLevel.ToString();
        enemyPlayerPower.text = Singleton<AppLocalization>.instance.Get("power") + ": " + Mathf.Round(model.enemyDeckPower);

        Log.Debug("Enemy name: " + model.enemyName);
        Log.Debug("Enemy level: " + model.enemyLevel.ToString());
        Log.Debug("Enemy power level: " + model.enemyDeckPower.ToString());
    }

    /// <summary>
    /// The running StartConfigure loop picks up this model on its next frame.
    /// </summary>
    public void FinishConfigure(MiniGameSceneModel _model)
    {
        model = _model;
    }
}
