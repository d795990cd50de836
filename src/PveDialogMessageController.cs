/*
 * Displays one dialog message at a time on a left or right panel, with a localized title and body
 * and a portrait sprite, and keeps the message up until it is closed. ConfigureAndShow resets the
 * close flags, fills one panel, shows the object and waits. Close only takes effect after
 * messageWaitingDelay has passed. Calls made earlier are dropped rather than remembered.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PveDialogMessageController : MonoBehaviour
{
    public GameObject leftContentGroupObj;
    public GameObject rightContentGroupObj;
    public Canvas canvasObject;
    public Text leftTitleText;
    public Text leftInfoText;
    public Image leftMessegerImage;
    public Text rightTitleText;
    public Text rightInfoText;
    public Image rightMessegerImage;
    public float messageWaitingDelay = 1.5f;


    private bool messageDelayDone;
    private bool messageCloseRequired;


    public IEnumerator ConfigureAndShow(DialogDM dialogDM, Texture2DProxy tp)
    {
        // Reset on every call so that a close meant for the previous message cannot end this one.
        messageDelayDone = false;
        messageCloseRequired = false;

        switch (dialogDM.dialogPosition)
        {
            case DialogPosition.LEFT:
                ConfigureLeftDialogMessage(dialogDM, tp);
                break;

            case DialogPosition.RIGHT:
                ConfigureRightDialogMessage(dialogDM, tp);
                break;

            default:
                // An unknown position logs an error and returns without showing the object.
                Log.Error("Missing dialogPosition in dialogDM id: " + dialogDM.dialogId);
                yield break;
        }

        // Lets this canvas use its own sorting order instead of inheriting its parent's.
        canvasObject.overrideSorting = true;
        gameObject.SetActive(true);

        yield return StartCoroutine(WaitingForDisposal());

        yield return null;
    }


    private void ConfigureLeftDialogMessage(DialogDM dialogDM, Texture2DProxy tp)
    {
        leftContentGroupObj.SetActive(true);
        rightContentGroupObj.SetActive(false);

        leftTitleText.text = AppLocalization.instance.Get(dialogDM.titleText_localizationId);
        leftInfoText.text = AppLocalization.instance.Get(dialogDM.bodyText_localizationId);
        // The sprite covers the whole texture with its pivot at the bottom-left corner. A new
        // sprite is created on each show.
        leftMessegerImage.sprite = Sprite.Create(tp.texture, new Rect(0, 0, tp.texture.width, tp.texture.height), new Vector2(0, 0));
    }


    private void ConfigureRightDialogMessage(DialogDM dialogDM, Texture2DProxy tp)
    {
        leftContentGroupObj.SetActive(false);
        rightContentGroupObj.SetActive(true);

        rightTitleText.text = AppLocalization.instance.Get(dialogDM.titleText_localizationId);
        rightInfoText.text = AppLocalization.instance.Get(dialogDM.bodyText_localizationId);
        rightMessegerImage.sprite = Sprite.Create(tp.texture, new Rect(0, 0, tp.texture.width, tp.texture.height), new Vector2(0, 0));
    }


    private IEnumerator WaitingForDisposal()
    {
        // WaitForSeconds follows Unity's scaled time.
        yield return new WaitForSeconds(messageWaitingDelay);

        messageDelayDone = true;

        while (!messageCloseRequired)
        {
            // Polls once per frame until Close sets the flag, then hides the object. The next
            // message shows it again.
            yield return new WaitForEndOfFrame();
        }

        gameObject.SetActive(false);

        yield break;
    }


    public void Close()
    {
        // Ignored during the initial delay and once a close is already pending.
        if (messageDelayDone && !messageCloseRequired)
        {
            messageCloseRequired = true;
        }
    }
}
