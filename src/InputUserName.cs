/*
 * Shows a panel for editing the player name and switching sound, drawn with immediate-mode GUI
 * only after LoadForm sets doing. Start copies the stored name and sound switch from GrUser into
 * local fields, and OnGUI edits those fields each frame. A sound change is written through GrUser
 * at once, and MenuBase gets "CheckSound". Close saves the name if it has changed and has at least
 * three characters, then sends "CloseInputUsername" to MenuBase.
 */
using UnityEngine;
using System.Text.RegularExpressions;

public class InputUserName : MonoBehaviour {

	private Transform menuBase;
	private Transform back;
	
	private GUIStyle textBoxStyle;
	private GUIStyle textStyle;
	/// <summary>
	/// These rectangles are worked out from the screen size once, when the component is created, so
	/// a later resolution change does not move them.
	/// </summary>
	private Rect rectPlayer = new Rect(Screen.width * 0.5f, Screen.height * 0.3f, Screen.width * 0.3f, Screen.height * 0.1f);
	private Rect rectBox = new Rect(Screen.width * 0.5f, Screen.height * 0.34f, Screen.width * 0.28f, Screen.height * 0.1f);
	private Rect rectButton = new Rect(Screen.width * 0.8f, Screen.height * 0.34f, Screen.width * 0.1f, Screen.height * 0.1f);	
	private Rect rectSound = new Rect(Screen.width * 0.5f, Screen.height * 0.5f, Screen.width * 0.2f, Screen.height * 0.1f);
	private Rect rectSoundButton = new Rect(Screen.width * 0.5f, Screen.height * 0.54f, Screen.width * 0.1f, Screen.height * 0.1f);
	private Rect rectCloseButton = new Rect(Screen.width * 0.8f, Screen.height * 0.2f, Screen.width * 0.1f, Screen.height * 0.1f);
	
	private string userName;
	/// <summary>
	/// OnGUI draws nothing while this is false. LoadForm sets it and CloseInputUsername clears it.
	/// </summary>
	private bool doing = false;
	private bool sound = true;
	private string soundText = "ON";
	
	void Awake(){
		back = transform.FindChild("back");
		menuBase = transform.FindChild("/MenuBase");
	}
	
	// Use this for initialization
	void Start () {
		userName = GrUser.PlayerName;
		if (GrUser.SoundSwitch() == 1){
			sound = true;
			soundText = "ON";
		}
		else {
			sound = false;
			soundText = "OFF";
		}
		back.guiTexture.color = new Color(0.1f, 0.1f, 0.1f, 0.1f);
		back.guiTexture.pixelInset = new Rect(-0.5f * Screen.width, -0.5f * Screen.height, Screen.width, Screen.height);
	}
	
	void LoadForm(){
		doing = true;
	}
	
	void OnGUI () {
	    if (textBoxStyle == null) {
	        textBoxStyle = new GUIStyle(GUI.skin.textField);
	        textBoxStyle.fontSize = GrUtil.font32;
	        textBoxStyle.alignment = TextAnchor.MiddleLeft;
	        textStyle = new GUIStyle(GUI.skin.label);
	        textStyle.fontSize = GrUtil.font24;
	    }
	
		if (doing){
			if (userName != null){
				// The text is capped at 12 characters, and all whitespace, line breaks included,
				// is stripped on every frame, so typing "ab c" leaves "abc". If the stored name is
				// null, the field is not drawn at all.
				userName = Regex.Replace(GUI.TextField(rectBox, userName, 12, textBoxStyle), @"[\r\n\s]", string.Empty);
			}
			
			GUI.Label(rectPlayer, "Player Name", textStyle);
			GUI.Label(rectSound, "Sound", textStyle);
			
			if (GUI.Button(rectSoundButton, soundText)){
				if (sound){
					soundText = "OFF";
					sound = false;
					GrUser.SoundChange(0);
				}
				else {
					soundText = "ON";
					sound = true;
					GrUser.SoundChange(1);
				}
				// GrUser is updated first, so MenuBase reads the new setting when it handles
				// CheckSound.
				menuBase.SendMessage("CheckSound");
			}						
			
			if (GUI.Button(rectCloseButton, "Close")){
				CloseInputUsername();
			}			
		}
	}
	
	void CloseInputUsername(){
		doing = false;
		Save ();
		menuBase.SendMessage("CloseInputUsername");
	}
		
	void Save () {
		// A two-character name such as "ab", or one equal to the stored name, is dropped without
		// saving.
		if (userName != null && userName.Length >= 3 && userName != GrUser.PlayerName)	{			
			GrUser.PlayerName = userName;
 			GrUser.SavePlayer();
		}
	}
}
