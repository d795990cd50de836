/*
 * Turns a single spinner object on or off on request.
 */
using UnityEngine;

public class SpinnerController : MonoBehaviour
{
    public GameObject spinner;

    public void ShowSpinner()
    {
        spinner.SetActive(true);
    }

    public void HideSpinner()
    {
        spinner.SetActive(false);
    }
}
