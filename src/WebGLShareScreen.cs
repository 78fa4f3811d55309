using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class handles the screen holding the in game version of the Share functionality
/// for the WebGL version.
/// 
/// At the time of writing Unity WebGL version does not support the Native Share plugin
/// and the facebook plugin is not integrated into the game. This screen provides
/// a workaround to share scores and game achivements with your friends over email.
/// </summary>
public class WebGLShareScreen : UIScreen
{
    [SerializeField] NativeShare shareScript;
    [SerializeField] InputField aMessageField;
    [SerializeField] InputField aRecieverMailsField;
    Button aSendButton;

    /// <summary>
	/// Perform initialization of UI components before initiating the displaying of the object.
	/// </summary>
    public override void OnShow ()
    {
	    base.OnShow ();
    	// Throws when btnList has no "ShareButton". Send stays disabled until onMailValueChanged
    	// accepts an address.
    	aSendButton = btnList.Find(t=>t.name == "ShareButton").GetComponent<Button>();
    	aSendButton.interactable = false;
    	aMessageField.text = shareScript.getMessage(true, true);
    }
    /// <summary>
	/// Handles button click events for WebGLShareScreen.
	/// </summary>
    public override void OnButtonClick ()
    {
    	base.OnButtonClick ();
		// Unlike SettingScreen, there is no null check on SelectedBtn here.
		switch (SelectedBtn.name)
		{
		case "LeftArrowBtn":
			UIManager.Deactivate ("WebGLShareScreen");
			break;
		case "ShareButton":
			string szMessage = aMessageField.text;
			string szRecieverMails = aRecieverMailsField.text;
			if(!string.IsNullOrEmpty(szRecieverMails))
			{
				// Must be read before the deactivation, and tells the share call whether the
				// level-complete screen is open.
				bool wasPaused = UIManager.isActive("LevelCompleteScreen");
				UIManager.Deactivate ("WebGLShareScreen");
				shareScript.ShareForWebGL(wasPaused, szRecieverMails, szMessage);
				// Clearing the field here does not call onMailValueChanged; OnShow disables Send
				// again the next time the screen opens.
				aRecieverMailsField.text = string.Empty;
            }
			break;
		}
    }
    /// <summary>
	/// Validates the email address in the input field and makes sure atleast
	/// a valid email address is setup before providing 'Send' button.
	/// </summary>
    public void onMailValueChanged()
    {
    	string szMails = aRecieverMailsField.text;
    	if(!string.IsNullOrEmpty(szMails))
    	{
    		// Matches the whole text as one address (^...$), so several addresses separated by
    		// commas keep Send disabled. The domain must end in a 2-4 letter label or be a dotted
    		// IPv4 form.
    		System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^[\w!#$%&'*+\-/=?\^_`{|}~]+(\.[\w!#$%&'*+\-/=?\^_`{|}~]+)*@((([\-\w]+\.)+[a-zA-Z]{2,4})|(([0-9]{1,3}\.){3}[0-9]{1,3}))$");
			System.Text.RegularExpressions.Match match = regex.Match(szMails);
			if(match.Success)
				aSendButton.interactable = true;
			else
				aSendButton.interactable = false;
		}
		else
		{
    		aSendButton.interactable = false;
		}
    }
}
