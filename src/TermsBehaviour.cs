/*
 * Opens the terms and privacy pages in the platform's browser when their buttons are clicked.
 */
using UnityEngine;

public class TermsBehaviour : MonoBehaviour {
	public void OnEULAClick()
	{
		string url = "http://legal.example/terms";
		Application.OpenURL(url);
	}

	public void OnPrivacyClick()
	{
		string url = "http://legal.example/privacy";
		Application.OpenURL(url);
	}
}
