/*
 * Drives a fill-image progress bar, with or without animation. FillBar splits a value such as 2.3
 * into 2 whole-bar loops and a 0.3 remainder. IterateAnimateBarFilling runs each full fill,
 * optionally followed by the fulfilling animator through AnimateFulfillingBar. It then animates to
 * the remainder and reports completion through onAnimationFinish. isAnimating stays true during
 * such a run, and ManuallyAnimateFulfillingBar waits on it before playing the fulfilling
 * animation.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarController : MonoBehaviour
{
    #region Inspector Settings

    [Header("UI Elements")]
    [SerializeField]
    protected Image increasingBar;
    [SerializeField]
    protected Image foregroundBar;
    [SerializeField]
    protected Text barText;
    [SerializeField]
    protected Animator fulfillingBarAnimator;

    [Header("Config Elements")]
    [SerializeField]
    protected float increaseAnimationDuration = 0.15f;
    [SerializeField]
    protected float decreaseAnimationDuration = 0.1f;

    #endregion

    #region Local variables

    public bool isAnimating
    {
        get
        {
            return _isAnimating;
        }
        private set
        {
            _isAnimating = value;
        }
    }
    private bool _isAnimating = false;

    private bool shouldAnimateIncrease
    {
        get
        {
            return animateFillBar && increaseAnimationDuration > 0;
        }
    }

    private bool animateFillBar;
    private bool doAnimationWhenFulfilling;

    /// <summary>
    /// Stored by each animated FillBar call; AnimateFulfillingBar invokes onFulfillingBar each time
    /// it starts playing.
    /// </summary>
    private Action onFulfillingBar;
    private Action onAnimationFinish;

    #endregion

    public void SetBarText(string text)
    {
        barText.text = text;
    }

    public void ShowForegroundBar(bool shouldShow)
    {
        ShowBar(shouldShow, foregroundBar);
    }

    public void ShowBackgroundBar(bool shouldShow)
    {
        ShowBar(shouldShow, increasingBar);
    }

    private void ShowBar(bool shouldShow, Image bar)
    {
        bar.gameObject.SetActive(shouldShow);
    }

    protected void FillBar(float fillingPercentage, Image barToFill, bool animate = true, bool doAnimationWhenFulfilling = true, bool shouldIncrease = true, Action onFulfillingBar = null, Action onAnimationFinish = null)
    {
        animateFillBar = animate;
        this.doAnimationWhenFulfilling = doAnimationWhenFulfilling;

        if (animateFillBar)
        {
            // Cancels any run already in progress. The new run ends through
            // InvokeOnAnimationFinish on every path, which resets isAnimating.
            StopAllCoroutines();
            // A stopped fulfilling animation cannot disable the animator itself, so mark it idle here.
            fulfillingBarAnimator.enabled = false;
            this.onFulfillingBar = onFulfillingBar;
            this.onAnimationFinish = onAnimationFinish;
            // For example, 2.3 gives 2 loops and a remainder of 0.3, while 1.0 gives 1 loop and a
            // remainder of 0.
            var remainingPercentage = fillingPercentage % 1;
            StartCoroutine(IterateAnimateBarFilling((int)Mathf.Floor(fillingPercentage), remainingPercentage, barToFill, shouldIncrease));
        }
        else 
        {
            // Without animation only values between 0 and 1 show: 2.3 displays a full bar, and
            // neither callback runs.
            barToFill.fillAmount = Mathf.Clamp01(fillingPercentage);
        }
    }

    public void FillForegroundBar(float fillingPercentage, bool animate = true, bool doAnimationWhenFulfilling = true, bool shouldIncrease = true, Action onFulfillingBar = null, Action onAnimationFinish = null)
    {
        FillBar(fillingPercentage, foregroundBar, animate, doAnimationWhenFulfilling, shouldIncrease, onFulfillingBar, onAnimationFinish);
    }

    public void FillBackgroundBar(float fillingPercentage, bool animate = true, bool doAnimationWhenFulfilling = true, bool shouldIncrease = true, Action onFulfillingBar = null, Action onAnimationFinish = null)
    {
        FillBar(fillingPercentage, increasingBar, animate, doAnimationWhenFulfilling, shouldIncrease, onFulfillingBar, onAnimationFinish);
    }

    public IEnumerator ManuallyAnimateFulfillingBar(Action onFulfillingBar = null) 
    {
        // Polls once per frame until the bar run ends, so the fulfilling animation does not
        // overlap the filling.
        while (isAnimating)
        {
            yield return null;
        }

        this.onFulfillingBar = onFulfillingBar;
        yield return StartCoroutine(AnimateFulfillingBar());
    }

    private IEnumerator AnimateFulfillingBar()
    {
        // An enabled animator means a fulfilling animation is already playing, so this call exits
        // without invoking onFulfillingBar.
        if (fulfillingBarAnimator.enabled)
        {
            yield break;
        }

        if (onFulfillingBar != null)
        {
            onFulfillingBar();
        }

        fulfillingBarAnimator.enabled = true;
        // Waiting one frame lets the animator enter its state before the clip info is read.
        yield return null;

        var animClipInfos = fulfillingBarAnimator.GetCurrentAnimatorClipInfo(0);
        if (animClipInfos != null && animClipInfos.Length > 0 && animClipInfos[0].clip != null)
        {
            float clipLength = animClipInfos[0].clip.length;
            var animStateInfo = fulfillingBarAnimator.GetCurrentAnimatorStateInfo(0);
            // Time left in the current loop of the state. For example, length 1 s, clip 1 s and
            // normalized time 0.25 give a wait of 0.75 s.
            var animDuration = animStateInfo.length - clipLength * (animStateInfo.normalizedTime % 1);
            yield return new WaitForSeconds(animDuration);
        }
        else
        {
            Log.Warning("No clip info for fulfilling progress bar animation.");
        }

        fulfillingBarAnimator.enabled = false;
    }

    private IEnumerator IterateAnimateBarFilling(int loops, float remainingFillingPercentage, Image barToFill, bool shouldIncrease)
    {
        // Nothing to animate: there are no full loops and the bar already sits at the remainder,
        // so only the finish callback runs.
        if (loops <= 0 && barToFill.fillAmount == remainingFillingPercentage)
        {
            InvokeOnAnimationFinish();
            yield break;
        }

        isAnimating = true;

        var animationDuration = shouldIncrease ? increaseAnimationDuration : decreaseAnimationDuration;

        for (; loops > 0; loops--)
        {
            yield return StartCoroutine(AnimateBarFilling(shouldIncrease ? 1 : 0, barToFill, animationDuration, shouldIncrease));
			if (doAnimationWhenFulfilling)
			{
				yield return StartCoroutine(AnimateFulfillingBar());
			}
        }

        // The remainder is animated only if it differs from the current fill and is not 0 when
        // increasing or 1 when decreasing. For example, increasing to 2.0 leaves a remainder of 0,
        // so the bar stays where the loops left it.
        if (shouldIncrease && barToFill.fillAmount != remainingFillingPercentage && remainingFillingPercentage != 0 ||
            !shouldIncrease && barToFill.fillAmount != remainingFillingPercentage && remainingFillingPercentage != 1)
        {
            yield return StartCoroutine(AnimateBarFilling(remainingFillingPercentage, barToFill, animationDuration, shouldIncrease));
        }

        InvokeOnAnimationFinish();
    }

    private IEnumerator AnimateBarFilling(float finalFillingPercentage, Image barToFill, float animationDuration, bool shouldIncrease)
    {
        var timer = 0f;

        float startingFill = barToFill.fillAmount;
        float percentageToFillFromStartingPoint = Mathf.Abs(finalFillingPercentage - startingFill);
        // A zero distance counts as a whole bar, so the timed loop still runs for the full
        // duration; the Clamp01 below keeps the fill within 0..1.
        percentageToFillFromStartingPoint = percentageToFillFromStartingPoint == 0 ? 1 : percentageToFillFromStartingPoint;

        // The direction comes from shouldIncrease, not from comparing the start and the target.
        var signedFactor = shouldIncrease ? 1 : -1;

        while (timer <= animationDuration)
        {
            timer += Time.deltaTime;

            // Clamped so that the frame where the timer passes the duration lands exactly on the
            // start plus the full distance.
            var percentageOfTime = Mathf.Clamp01(timer / animationDuration);

            var percentageOfFilling = Mathf.Clamp01(startingFill + signedFactor * percentageToFillFromStartingPoint * percentageOfTime);
            barToFill.fillAmount = percentageOfFilling;

            yield return null;
        }
    }

    private void InvokeOnAnimationFinish()
    {
        isAnimating = false;
        if (onAnimationFinish != null)
        {
            onAnimationFinish();
        }
    }
}
