/*
 * Shows a lighter loading overlay after a delay, but only while the curtain is hidden. It reuses
 * the curtain's camera, enabling it when the overlay appears and disabling it on Hide only if the
 * curtain is still hidden.
 */
using System.Collections;
using UnityEngine;

public class LoadingManager : DisposableSingleton<LoadingManager>
{
    public GameObject container;

    Coroutine currentShowCoroutine = null;

    public void Show(float delayseconds)
    {
        if (CurtainManager.instance.controller.status != CurtainManager.CurtainStatus.HIDDEN) return;
        // Only one delayed show can be pending at a time.
        if (currentShowCoroutine != null) return;

        currentShowCoroutine = StartCoroutine(ShowCoroutine(delayseconds));
    }

    public IEnumerator ShowCoroutine(float delayseconds)
    {
        yield return new WaitForSeconds(delayseconds);

        // Checked again after the delay, because the curtain may have started in the meantime.
        if (CurtainManager.instance.controller.status != CurtainManager.CurtainStatus.HIDDEN) //if curtain is shown or transitioning
            yield break;

        container.SetActive(true);
        CurtainManager.instance.controller.GetComponent<Camera>().enabled = true;

        currentShowCoroutine = null;
    }

    public void Hide()
    {
        if (currentShowCoroutine != null)
        {
            // Hide cancels a pending show so the overlay cannot appear after it.
            StopCoroutine(currentShowCoroutine);
            currentShowCoroutine = null;
        }

        container.SetActive(false);
        if (CurtainManager.instance.controller.status == CurtainManager.CurtainStatus.HIDDEN)
            CurtainManager.instance.controller.GetComponent<Camera>().enabled = false;
    }
}
