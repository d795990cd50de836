/*
 * Shows localized messages in a top or bottom panel, optionally with a highlight marker, and hides
 * them with a fade. Show and ShowHighlight turn the panels on and start WaitingForAnimation, which
 * blocks Hide until the entry animation has played. Hide sends an analytics report and starts
 * CanvasGroupFadeLogic. That coroutine fades the canvas group out, then invokes and clears the
 * OnClick callback once. PrepareMessageAnalytics supplies the hint id that Hide reports.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MessageLabelController : MonoBehaviour
{
    #region Inspector Settings

    public Text messageTitle;
    public Text messageContent;
    public CanvasGroup messageCanvasGroup;

    public Text bottomMessageTitle;
    public Text bottomMessageContent;

    public AnimationClip messageEntryAnimationClip;

    #endregion

    #region Local variables

    public GameObject topMessageObj;
    public GameObject bottomMessageObj;


    public GameObject highlightObj;

    public Button backgroundHideButton;
    public Button topHideButton;
    public Button bottomHideButton;

    private long timeStamp;
    private string msgeId;

    /// <summary>
    /// Gate for Hide. Each WaitingForAnimation sets it false and sets it true again only when its
    /// wait ends, so taps during the entry animation are ignored.
    /// </summary>
    private bool entryAnimationDone = false;

	/// <summary>
	/// Replaced in Awake by the entry clip's length; the value 1 only applies if it is read before
	/// Awake.
	/// </summary>
	private float entryAnimationDelay = 1f;

    private bool _messageIsActive = false;

    [SerializeField]
    private GameObject backbuttonPopup;

    public float EntryAnimationDelay
    {
		get 
		{ 
			return entryAnimationDelay; 
		}
	}
	
	public bool messageIsActive
    {
        get{ return _messageIsActive; }
    }

    #endregion

    public event OnClickDelegate OnClick;

    #region MonoBehavior methods

    void Awake()
    {
        gameObject.SetActive(false);
        highlightObj.SetActive(false);

		// Read here so the lockout tracks the clip. For example, a 0.8 s clip gives Hide a 1.3 s
		// lockout after Show.
		entryAnimationDelay = messageEntryAnimationClip.length;

        // Starting to true cause of Show Function not being called to initialize variables
        backgroundHideButton.interactable = true;
        topHideButton.interactable = true;
        bottomHideButton.interactable = true;
    }

    #endregion

    #region Messages

    public void Show(string localizedTitleKey, string localizedContentKey, bool isTopMessage, bool isForced = false)
    {
        // Resets alpha because an earlier Hide faded it to 0 and deactivated the canvas group's
        // object.
        messageCanvasGroup.alpha = 1;
        messageCanvasGroup.gameObject.SetActive(true);

        if (isTopMessage)
        {
            messageTitle.text = Singleton<AppLocalization>.instance.Get(localizedTitleKey);
            messageContent.text = Singleton<AppLocalization>.instance.Get(localizedContentKey);
        }
        else
        {
            bottomMessageTitle.text = Singleton<AppLocalization>.instance.Get(localizedTitleKey);
            bottomMessageContent.text = Singleton<AppLocalization>.instance.Get(localizedContentKey);
        }

        // Only one panel is active at a time; the inactive one keeps its old text.
        topMessageObj.SetActive(isTopMessage);
        bottomMessageObj.SetActive(!isTopMessage);

        gameObject.SetActive(true);

        _messageIsActive = true;

        // Every Show restarts the lockout, so a Hide tap before it ends does nothing.
        StartCoroutine(WaitingForAnimation(isForced));
    }

    #endregion

    #region Highlight

    public void ShowHighlight(Vector3 screenPos, bool isForced, bool withoutMessage = true, OnClickDelegate onClickDelegate = null)
    {
        messageCanvasGroup.alpha = 1;
        messageCanvasGroup.gameObject.SetActive(true);

        topMessageObj.SetActive(false);
        bottomMessageObj.SetActive(false);
        highlightObj.SetActive(true);

        // The x and y of screenPos are used as a local position under the highlight's parent, and
        // z is forced to 0.
        highlightObj.transform.localPosition = new Vector3(screenPos.x, screenPos.y, 0);

        gameObject.SetActive(true);

        _messageIsActive = true;

        // Replaces any earlier callback instead of adding to it, so only one is held at a time. A
        // null delegate leaves the earlier callback in place.
        if (onClickDelegate != null)
        {
			OnClick = default(OnClickDelegate);
            OnClick += onClickDelegate;
        }

        // When a message follows, the Show call that comes after starts the wait instead, so only
        // one lockout runs.
        if (withoutMessage)
        {
            StartCoroutine(WaitingForAnimation(isForced, withoutMessage));
        }
    }

    public void ShowMessageWithHighlight(string localizedTitleKey, string localizedContentKey, Vector3 screenPos, bool isForced, bool isTopMessage = true, OnClickDelegate onClickDelegate = null)
    {
		// Cleared and set here because ShowHighlight is called below without a delegate and so
		// leaves this assignment untouched.
		OnClick = default(OnClickDelegate);

        if (onClickDelegate != null)
        {
            OnClick += onClickDelegate;
        }

        // The order matters: ShowHighlight hides both panels, then Show turns the chosen panel
        // back on and fills its text.
        ShowHighlight(screenPos, isForced, false);

        Show(localizedTitleKey, localizedContentKey, isTopMessage, isForced);
    }


    #endregion

    public void Hide(bool executeOnCLickCallback)
    {
        // Returns early during the entry lockout or when nothing is shown; no analytics are sent
        // in that case.
        if (!entryAnimationDone || !_messageIsActive)
        {
            return;
        }

        // Dismissing without choosing the option drops the callback, so the end of the fade does
        // not run it.
        if(!executeOnCLickCallback && OnClick != null)
        {
			OnClick = default(OnClickDelegate);
        }

        if (executeOnCLickCallback && OnClick == null)
        {
            Log.Warning("Hide method is called with executeOnCLickCallback but onClick delegate is Null!! Check if this case is intentional.");
        }

        // Reports whether the option was clicked, under the id given to PrepareMessageAnalytics.
        SendAnalytics(executeOnCLickCallback);

        if (entryAnimationDone)
        {
            _messageIsActive = false;
            highlightObj.SetActive(false);

            StartCoroutine(CanvasGroupFadeLogic(messageCanvasGroup, false));
        }
    }

    IEnumerator WaitingForAnimation(bool isForced, bool withoutMessage = false)
    {
        // To allow hiding this message when its forced is set to true, and only do that when message animation is already done
        backgroundHideButton.interactable = !isForced;
        topHideButton.interactable = !isForced;
        bottomHideButton.interactable = !isForced;

        entryAnimationDone = false;

        // A highlight without a message waits 0.5 s; a message waits the clip length plus 0.5 s.
        yield return new WaitForSeconds(withoutMessage ? 0.5f : entryAnimationDelay + 0.5f);

        entryAnimationDone = true;
    }

    #region Helper methods

    IEnumerator CanvasGroupFadeLogic(CanvasGroup target, bool show)
    {
        // Setting current alpha value
        float currentAlpha = show ? 0 : 1;
        target.alpha = currentAlpha;

        if (show && !target.gameObject.activeInHierarchy)
        {
            target.gameObject.SetActive(true);
        }

        // Target we want to reach at the end of the animation
        float alphaTarget = show ? 1 : 0;
        // The fade runs for a third of the world map transition time. Each frame moves alpha 15 ×
        // deltaTime of the remaining distance, and the assignment after the loop snaps it to the
        // target.
        float counter = WorldMapUIManager.TRANSITION_TIME / 3;

        while (counter > 0)
        {
            currentAlpha = Mathf.Lerp(currentAlpha, alphaTarget, 15 * Time.deltaTime);
            target.alpha = currentAlpha;
            counter -= Time.deltaTime;

            yield return new WaitForEndOfFrame();
        }

        target.alpha = alphaTarget;
        // Hiding deactivates the canvas group's object; the next Show or ShowHighlight reactivates
        // it.
        target.gameObject.SetActive(show);

        // The callback is copied and cleared before it is invoked. If the callback shows a new
        // message and registers a new OnClick, that new callback is not wiped afterwards.
        if (OnClick != null) { OnClickDelegate callback = OnClick; OnClick = default(OnClickDelegate); callback(); }
    }
    #endregion


    #region Analytics
    public void PrepareMessageAnalytics(long tStamp, string tutorialMsgeId)
    {
        timeStamp = tStamp;
        msgeId = tutorialMsgeId;
    }

    void SendAnalytics(bool optionClicked)
    {
        Reporting.SendMessageHint(new ReportingUtils.MessageHintReport
        {
            hintId = msgeId,
            isOptionClicked = optionClicked
        });
    }

    #endregion

    public void OnBackbuttonEvent()
    {
        // Toggles the popup. When it turns on, its OnEnable picks the gameplay text or the
        // app-quit text.
        backbuttonPopup.SetActive(!backbuttonPopup.activeInHierarchy);
    }
}
