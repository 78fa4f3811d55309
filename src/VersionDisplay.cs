/*
 * Builds the main menu version label from the config values "VersionNumber" and "GitTag" and the
 * paid flag of JRClientSettingsManager.
 */
using UnityEngine;
using System;

/// <summary>
/// Adds version number to the version description on the main menu.
/// </summary>
public class VersionDisplay : MonoBehaviour
{
	public UnityEngine.UI.Text textScript;

	void Start()
	{
		JRClientSettingsManager jrClientSettingsMgrVar = JRClientSettingsManager.instance;
		string strVersion = JRClientSettingsManager.getValueFromConfig("VersionNumber");
		string strGitTag = JRClientSettingsManager.getValueFromConfig("GitTag");
		string strText = string.Empty;
		// Version "1.2" with tag "45" gives "v:1.2r45", and a paid build adds "p" to make
		// "v:1.2r45p".
		if (!String.IsNullOrEmpty(strVersion))
			strText = String.Format("v:{0}", strVersion);
		if (!String.IsNullOrEmpty(strGitTag))
			strText += String.Format("r{0}", strGitTag);

		if(jrClientSettingsMgrVar.isPaidVersion)
			strText += "p";

		// The label keeps its existing text only when both values are empty and the build is not
		// paid.
		if (!String.IsNullOrEmpty(strText))
			textScript.text = strText;
	}
}
