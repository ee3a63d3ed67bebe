/*
 * At startup, asks a web page for a version and shows a download prompt on this object's GUIText
 * only when the reply differs from GameManager.version. Clicking opens the login page.
 */
using System;
using System.Collections;

[Serializable]
public class LoadWebsiteLogin : UnityEngine.MonoBehaviour
{
	public IEnumerator Start()
	{
		UnityEngine.WWW versionRequest = new UnityEngine.WWW("http://games.studio.example/checkversion.asp?game=2");
		yield return versionRequest;
		// A failed request blanks the label instead of prompting.
		if (versionRequest.error != null)
		{
			guiText.text = string.Empty;
		}
		else if (versionRequest.data.ToString() == GameManager.version.ToString() || versionRequest.data.ToString() == "N/A")
		{
			guiText.text = string.Empty;
		}
		else
		{
			guiText.text = "New version available - Click here to download";
		}
	}

	public void OnMouseDown()
	{
		if (!GameManager.opt_gameoptions)
		{
			UnityEngine.Application.OpenURL("http://games.studio.example/login.aspx");
		}
	}
}
