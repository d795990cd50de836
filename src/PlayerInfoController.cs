/*
 * On Start, fills info text fields with the player name and id, the data model version and the
 * client version with a shortened build hash. The server spec name is shown only in sandbox mode;
 * otherwise its field is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfoController : MonoBehaviour
{
    public Text playerId;
    public Text playerName;
    public Text datamodelVersion;
    public Text gameVersion;
    public Text serverEnvironment;

    // Use this for initialization
    void Start()
    {
        this.playerName.text = Singleton<UserProfileManager>.instance.userProfile.GetPlayerName();
        this.playerId.text = Singleton<UserProfileManager>.instance.userProfile.basicUserData._id.ToString();
        this.datamodelVersion.text = ClientDataModel.current.infoDM.version.ToString();

        // Cuts the hash to at most 7 characters and keeps shorter hashes whole, so Substring does
        // not throw. For example, a 40-character hash shows its first 7 characters.
        int baseLength = Mathf.Min(AppConfig.buildHash.Length, 7);
        this.gameVersion.text = AppConfig.clientVersion + "(" + AppConfig.buildHash.Substring(0, baseLength) + ")";
        if (AppConfig.LCDSandbox)
        {
            this.serverEnvironment.text = "(" + AppConfig.specName + ")";
        }
        else
        {
            this.serverEnvironment.gameObject.SetActive(false);
        }
    }
}
