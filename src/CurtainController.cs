/*
 * Runs a full-screen loading curtain as a small state machine over CurtainManager.CurtainStatus,
 * driven by coroutines. Showing takes the lock, enables the attached camera and fades a black
 * image in. It can then reveal a loading panel (the PvE object or the versus screen) and fade the
 * black back out. Hiding waits for a minimum display time, fades black in over any open panel,
 * turns the panels off, fades out, and only then releases the lock and the camera. Every fade-in
 * also clears loaded asset bundles and unloads unused resources while the screen is opaque.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CurtainController : MonoBehaviour
{
    public RectTransform curtainElement;
    public GameObject curtainLoading;
    public GameObject pveCurtainObject;
    public Image blackCurtain;

    private float timeStart;
    /// <summary>
    /// Set when a show begins and cleared only at the very end of HideLoadingCurtainCoroutine, so
    /// it spans the whole show-to-hide cycle.
    /// </summary>
    private bool locked;

    private CurtainManager.CurtainStatus _status = CurtainManager.CurtainStatus.HIDDEN;
    /// <summary>
    /// Length in seconds of each black fade; both fades divide elapsed time by it.
    /// </summary>
    private float scaleTimeShow = 0.25f;

    public CurtainManager.CurtainStatus status
    {
        get { return _status; }
        private set
        {
            _status = value;
        }
    }

    /// <summary>
    /// A call made while the lock is held starts nothing, so a second show before a hide has no
    /// effect.
    /// </summary>
    public void ShowLoadingCurtain(bool showLoadingMessage)
    {
        if (!locked)
        {
            StartCoroutine(ShowLoadingCurtainCoroutineNew(showLoadingMessage));
        }
    }

    public IEnumerator ShowLoadingCurtainCoroutineNew(bool showLoadingMessage = false, bool isPveLoading = false)
    {
        Log.Debug("ShowLoadingCurtainCoroutineNew : " + status + ", locked: " + locked);

        // A caller that arrives while locked waits for the lock to clear and then ends without
        // showing anything.
        if (locked)
        {
            Log.Warning("Curtain is Locked, this coroutine will break after the courtine it be unlocked !! ");
            while (locked)
            {
                yield return null;
            }
            yield break;
        }
        // The lock is taken and the camera enabled before the status check, so an early return
        // below still leaves both set.
        locked = true;
        GetComponent<Camera>().enabled = true;
        if (status == CurtainManager.CurtainStatus.TRANSITIONING_SHOW || status == CurtainManager.CurtainStatus.SHOWN)
        {
            yield break;
        }
        // Waits out any hide still in progress so the two fades never drive the same image at
        // once.
        while (status == CurtainManager.CurtainStatus.TRANSITIONING_HIDE)
        {
            yield return null;
        }
        status = CurtainManager.CurtainStatus.TRANSITIONING_SHOW;
        yield return StartCoroutine(ShowBlackCurtain());
        if (showLoadingMessage)
        {
            // With a message, the screen holds at full black for half a second before the panel is
            // switched on.
            yield return new WaitForSeconds(0.5f);
            curtainLoading.SetActive(true);
            if (isPveLoading)
            {
                pveCurtainObject.SetActive(true);
            }
            else
            {
                LoadingVsController.instance.gameObject.SetActive(true);
                StartCoroutine(LoadingVsController.instance.StartConfigure());
            }
            // Fading the black out is what reveals the panel underneath.
            yield return StartCoroutine(HideBlackCurtain());
        }
        else
        {
            // Without a message, the panel is switched on but the black image stays at full alpha
            // over it.
            curtainLoading.SetActive(true);
        }
        status = CurtainManager.CurtainStatus.SHOWN;
        // Marks when the curtain became fully shown; the hide path uses this for a 0.5 s minimum
        // on screen.
        timeStart = Time.time;
    }

    public void HideLoadingCurtain()
    {
        StartCoroutine(HideLoadingCurtainCoroutine());
    }

    public IEnumerator HideLoadingCurtainCoroutine()
    {
        Log.Debug("HideLoadingCurtainCoroutine : " + status);
        // Hiding an already hidden or hiding curtain does nothing, so repeated calls are ignored.
        if (status == CurtainManager.CurtainStatus.TRANSITIONING_HIDE || status == CurtainManager.CurtainStatus.HIDDEN)
        {
            yield break;
        }
        // Example: shown at 10.0 s and asked to hide at 10.2 s, it waits until 10.5 s. It also
        // waits for any show transition to finish first.
        while (Time.time - timeStart < 0.5f || status == CurtainManager.CurtainStatus.TRANSITIONING_SHOW)
        {
            yield return null;
        }
        status = CurtainManager.CurtainStatus.TRANSITIONING_HIDE;
        // If the versus screen is up, it fades to black, holds for 2 s and then turns the screen
        // off behind the black.
        if (LoadingVsController.instance.gameObject.activeSelf)
        {
            yield return StartCoroutine(ShowBlackCurtain());
            yield return new WaitForSeconds(2.0f);
            LoadingVsController.instance.gameObject.SetActive(false);
        }
        else if (pveCurtainObject.activeInHierarchy)
        {
            yield return StartCoroutine(ShowBlackCurtain());
            yield return new WaitForSeconds(2.0f);
            pveCurtainObject.SetActive(false);
        }
        // The loading panel is turned off while the screen is black, before the final fade out.
        curtainLoading.SetActive(false);
        yield return StartCoroutine(HideBlackCurtain());
        status = CurtainManager.CurtainStatus.HIDDEN;
        // The lock and camera are released last, only after status is HIDDEN.
        locked = false;
        GetComponent<Camera>().enabled = false;
    }

    private IEnumerator ShowBlackCurtain()
    {
        float currentTime = 0f;
        blackCurtain.gameObject.SetActive(true);
        // Keeps the image's RGB and starts from alpha 0.
        blackCurtain.color = new Color(blackCurtain.color.r, blackCurtain.color.g, blackCurtain.color.b, 0);
        while (currentTime < scaleTimeShow)
        {
            currentTime += Time.deltaTime;
            // Alpha follows elapsed / 0.25; for example, 0.1 s gives 0.4, and Lerp clamps anything
            // past the end to 1.
            float alpha = Mathf.Lerp(0f, 1f, currentTime / scaleTimeShow);
            blackCurtain.color = new Color(blackCurtain.color.r, blackCurtain.color.g, blackCurtain.color.b, alpha);
            yield return null;
        }

        // While the screen is opaque, bundles are cleared and unused assets unloaded. The
        // coroutine waits for the unload to finish before forcing alpha to 1.
        AssetBundleManager.instance.ClearLoadedBundles();
        AsyncOperation ao = Resources.UnloadUnusedAssets();
        yield return ao;
        blackCurtain.color = new Color(blackCurtain.color.r, blackCurtain.color.g, blackCurtain.color.b, 1.0f);
    }

    private IEnumerator HideBlackCurtain()
    {
        float currentTime = 0f;
        blackCurtain.color = new Color(blackCurtain.color.r, blackCurtain.color.g, blackCurtain.color.b, 1);
        while (currentTime < scaleTimeShow)
        {
            currentTime += Time.deltaTime;
            float alpha = Mathf.Lerp(1f, 0f, currentTime / scaleTimeShow);
            blackCurtain.color = new Color(blackCurtain.color.r, blackCurtain.color.g, blackCurtain.color.b, alpha);
            yield return null;
        }
        // Forces full transparency before the image is deactivated.
        blackCurtain.color = new Color(blackCurtain.color.r, blackCurtain.color.g, blackCurtain.color.b, 0);
        blackCurtain.gameObject.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// True from the start of a show until its hide completes, not only while something is visible.
    /// </summary>
    public bool IsCurtainActive()
    {
        return locked;
    }
}
