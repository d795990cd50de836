using UnityEngine;

/// <summary>
/// A pill effect with two sets of elements: the status elements (the steady look of the current
/// state) and the transition elements (the effect of changing into it). A transition plays for
/// transitionDuration seconds of active time and then settles into the status elements.
/// </summary>
public class TransitionVFXController : MonoBehaviour
{
    public GameObject[] statusElements;
    public GameObject[] transitionElements;
    public float transitionDuration = 1f;

    private float transitionTimeLeft = -1f;

    public void ActiveStatusElements()
    {
        transitionTimeLeft = -1f;
        SetActive(transitionElements, false);
        SetActive(statusElements, true);
    }

    public void ActiveTransitionElements()
    {
        transitionTimeLeft = transitionDuration;
        SetActive(statusElements, false);
        SetActive(transitionElements, true);
    }

    private void Update()
    {
        if (transitionTimeLeft < 0f)
        {
            return;
        }

        transitionTimeLeft -= Time.deltaTime;
        if (transitionTimeLeft <= 0f)
        {
            ActiveStatusElements();
        }
    }

    private static void SetActive(GameObject[] elements, bool active)
    {
        for (int i = 0; i < elements.Length; i++)
        {
            elements[i].SetActive(active);
        }
    }
}
