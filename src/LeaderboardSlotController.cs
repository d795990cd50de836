/*
 * Displays one leaderboard row. SetData copies a ranking entry into cached strings, applies them
 * to the text fields and starts loading the player's picture from a URL and the league badge for
 * the score. Image loading restarts from OnEnable and is stopped in OnDisable; gotUserIconPic and
 * isArenaLeagueIconSet keep each image from loading again once it has finished. Update hides the
 * row's content when the slot's world y is farther than SAFETY_MARGIN from zero, and the league
 * badge waits until that content is active before loading.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LeaderboardSlotController : MonoBehaviour
{
    private delegate void LoadPictureCallback(Texture texture);

    private const int SAFETY_MARGIN = 1050;

    public Text userPosition;
    public Text userLevel;
    public Text userName;
    public Text userPoints;
    public Image userIcon;
    public Image userLeagueIcon;
    public GameObject userIconLoadingIcon;
    public GameObject contentNode;
    public Image contentBackground;

    private bool gotUserIconPic = false;

    private string userPositionValue;
    private string userLevelValue;
    private string userNameValue;
    private string userPointsValue;
    private string userIconUrlValue;
    private Texture2D iconTexture2D;

    private ArenaLeaguesDM currentArenaLeagueData;
    private bool isArenaLeagueIconSet;

    private Coroutine loadPictureCR;
    private Coroutine setIconImageCR;

    public void SetData(RankingItem rankingItem, bool usersSlot)
    {
        userNameValue = rankingItem.userName;
        userPointsValue = rankingItem.score.ToString();
        userLevelValue = rankingItem.userLevel.ToString();
        userPositionValue = rankingItem.userPosition.ToString();
        userIconUrlValue = rankingItem.userIconUrl != null ? rankingItem.userIconUrl.ToString() : rankingItem.userIconUrl;
        currentArenaLeagueData = Singleton<ArenaLeagueLevelsManager>.instance.GetArenaLeague(rankingItem.score);

        // Clears any earlier highlight; only the player's own slot gets the highlight colour
        // below.
        contentBackground.color = new Color(1, 1, 1, 0);

        // For the player's own row, the name comes from the local profile and the picture from
        // Facebook when logged in, instead of from the ranking entry. The position is also pushed
        // to the top bar and the stored profile rank.
        if (usersSlot)
        {
            userNameValue = Singleton<UserProfileManager>.instance.userProfile.GetPlayerName();

            if (FB.IsLoggedIn && Singleton<FacebookManager>.instance.userPictureUrl != null)
            {
                userIconUrlValue = Singleton<FacebookManager>.instance.userPictureUrl;
            }

            HighlightSlot();

            DisposableSingleton<TopBarController>.instance.SetUserRankingPlace(rankingItem.userPosition);

            Singleton<UserProfileManager>.instance.userProfile.basicUserData.currentRank = rankingItem.userPosition;
        }

        ConfigureSlot();
        DownloadAndSetImages();
    }

    private void ConfigureSlot()
    {
        if (userPositionValue != null)
        {
            userPosition.text = userPositionValue + ".";
        }

        if (userLevelValue != null)
        {
            userLevel.text = userLevelValue;
        }

        if (userNameValue != null)
        {
            userName.text = userNameValue;
        }

        if (userPointsValue != null)
        {
            // Groups digits with the current culture's separator, e.g. 1234567 becomes 1,234,567
            // under an English culture.
            userPoints.text = string.Format("{0:N0}", int.Parse(userPointsValue));
        }
    }

    private void DownloadAndSetImages()
    {
        // A missing or empty URL, or a picture already fetched, just hides the loading spinner.
        if (userIconUrlValue != null && !userIconUrlValue.Equals(string.Empty) && !gotUserIconPic)
        {
            setIconImageCR = StartCoroutine(SetIconImage());
        }
        else
        {
            userIconLoadingIcon.SetActive(false);
        }

        if (currentArenaLeagueData != null && !isArenaLeagueIconSet)
        {
            StartCoroutine(LoadArenaLeagueIcon());
        }
    }

    private void HighlightSlot()
    {
        contentBackground.color = new Color(115f / 255f, 206f / 255f, 188f / 255f);
    }

    private IEnumerator SetIconImage()
    {
        userIconLoadingIcon.SetActive(true);

        // Load logic
        loadPictureCR = StartCoroutine(LoadPictureEnumerator(userIconUrlValue, (Texture _userPicture) =>
        {
            iconTexture2D = _userPicture as Texture2D;
            gotUserIconPic = true;
        }));

        while (!gotUserIconPic)
        {
            yield return null;
        }

        if (iconTexture2D != null)
        {
            userIcon.overrideSprite = Sprite.Create(iconTexture2D, new Rect(0, 0, iconTexture2D.width, iconTexture2D.height), Vector2.zero);
        }

        userIconLoadingIcon.SetActive(false);
    }

    private IEnumerator LoadArenaLeagueIcon()
    {
        // Waits for Update to enable the content, so badges for rows whose content Update keeps
        // hidden are not fetched yet.
        while (!contentNode.activeInHierarchy)
        {
            yield return new WaitForEndOfFrame();
        }

        Texture2DProxy tp = userLeagueIcon.gameObject.AddComponent<Texture2DProxy>();
        yield return StartCoroutine(tp.ChangeAssetCoroutine(currentArenaLeagueData.assetPath, currentArenaLeagueData.bundleId));
        userLeagueIcon.sprite = Sprite.Create(tp.texture, new Rect(0, 0, tp.texture.width, tp.texture.height), Vector2.zero);

        isArenaLeagueIconSet = true;
    }

    private void OnEnable()
    {
        DownloadAndSetImages();
    }

    /// <summary>
    /// Stopping the picture download leaves gotUserIconPic false, so the next OnEnable starts it
    /// again.
    /// </summary>
    private void OnDisable()
    {
        if (loadPictureCR != null)
        {
            StopCoroutine(loadPictureCR);
        }

        if (setIconImageCR != null)
        {
            StopCoroutine(setIconImageCR);
        }
    }

    private IEnumerator LoadPictureEnumerator(string url, LoadPictureCallback callback)
    {
        WWW www = new WWW(url);
        yield return www;
        // Passes null instead of a texture when the request reported an error.
        callback(string.IsNullOrEmpty(www.error) ? www.texture : null);
    }

    private void Update()
    {
        if (contentNode.activeSelf)
        {
            // With the margin at 1050, a slot at y -1200 has its content hidden and one at y 900
            // has it shown.
            if (Mathf.Abs(transform.position.y) > SAFETY_MARGIN)
            {
                contentNode.SetActive(false);

                return;
            }
        }

        if (!contentNode.activeSelf)
        {
            if (Mathf.Abs(transform.position.y) <= SAFETY_MARGIN)
            {
                contentNode.SetActive(true);
            }
        }
    }

    public void RemoveSlot()
    {
        Destroy(gameObject);
    }
}
