/*
 * Holds podium avatar, label and image references; ConfigurePodium only activates the GameObject
 * and does not touch them.
 */
using UnityEngine;
using UnityEngine.UI;

public class PodiumStageController : MonoBehaviour {

    public RawImage firstPlaceAvatar;
    public RawImage secondPlaceAvatar;
    public RawImage thirdPlaceAvatar;
    public Text seasonNumberLabel;
    public GameObject podiumImage;

    public void ConfigurePodium() {
        this.gameObject.SetActive(true);
    }

}
