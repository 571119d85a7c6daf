/*
 * Draws the in-game overlay with Unity's immediate-mode GUI and carries the player's settings
 * between scenes. OnGUI picks one screen by flag priority: the death screen, then the pause menu
 * with its reset-confirm and options sub-screens, then the note view, and otherwise a subtitle
 * line. Buttons route through doButtonAction, which toggles flags, restarts the level or leaves
 * it, and writes the save file through GameStateXML. A restart spawns a fresh character through
 * createCharacter and hands it the same PlayerData instance, so settings survive the reload. Note
 * and setLevel are the public entry points for note and unlock state.
 */
using UnityEngine;
using System.Xml.Serialization;


public class PauseMenu : MonoBehaviour {
	/// <summary>
	/// Awake replaces this with a fresh PlayerData (sensitivity 1, level 0). On a character spawned
	/// by createCharacter it is then overwritten with the spawner's instance, so both refer to one
	/// object.
	/// </summary>
	public PlayerData playerData;
			
	//setup variables
	public GUISkin myGUISkin ;
	public GameObject CharacterPrefab;
	/// <summary>
	/// offset is the vertical spacing between stacked buttons. width and height size the buttons
	/// and the death title.
	/// </summary>
	public int offset;
	public int width;
	public int height;
	public Texture2D NotePadTex;
	/// <summary>
	/// Box background cached in Awake so it can be restored after the note pad texture is swapped
	/// into the shared skin.
	/// </summary>
	private Texture2D savedTex;

	// Possible states the GUI can be in
	public bool ShowMenu;
	public bool ShowNote;
	public bool options;
	public string subText;
	/// <summary>
	/// OnGUI checks this first, so the death screen hides the menu, notes and subtitle whatever
	/// their flags are.
	/// </summary>
	public bool Killed;
	public bool StoryNote ;
	/// <summary>
	/// The Restart Level button sets this to show a yes/no confirmation in place of the pause
	/// buttons. doButtonAction clears it at the start of every action.
	/// </summary>
	public bool sureReset;
	private string NoteTitle ;
	private string NoteText ;
	
	/// <summary>
	/// Runs before any OnGUI, so savedTex holds the skin's original background before a note
	/// overwrites it.
	/// </summary>
	void Awake(){//Saves temporary graphics
		savedTex = myGUISkin.box.normal.background;
		playerData = new PlayerData();
	}
	void OnGUI () {
		if(Killed){
			// Draw a semitransparent black box behind the menu
			GUI.Box(new Rect(10,10,Screen.width - 20,Screen.height - 20),string.Empty);

			string[] Names = {"Restart Level","Exit to Menu"};
			
			// The title sits one button height plus offset above the centre of the button column.
			GUI.Label(new Rect((Screen.width-width)*0.5f,(Screen.height-height)*0.5f -height- offset,width,height),"You died",myGUISkin.customStyles[1]);

			// The box background is put back to the saved one here, as after a note.
			myGUISkin.box.normal.background = savedTex;
			// Buttons are centred as a column: with 2 names and an offset of 60, the vertical
			// shifts are -30 and +30 around the centre. The indices map to actions 10 (restart)
			// and 11 (exit).
			for(int loop = 0; loop < Names.Length; loop++){
				if(GUI.Button(new Rect((Screen.width-width)*0.5f,(Screen.height-height)*0.5f +loop*offset -(Names.Length-1)*offset*0.5f,width,height),Names[loop],myGUISkin.button)){
					doButtonAction(10+loop);
				}
			}
		}else if(ShowMenu){//if GUI is active, show all buttons

			// Draw a semitransparent black box behind the menu
			GUI.Box(new Rect(10,10,Screen.width - 20,Screen.height - 20)," ");
			
			// The confirmation takes priority over the options panel and the normal buttons.
			if(sureReset){
				// Draw a semitransparent black box behind the menu
				GUI.Box(new Rect((Screen.width-500)*0.5f,(Screen.height-70)*0.5f,500,70),string.Empty,myGUISkin.customStyles[0]);
				GUI.Box(new Rect((Screen.width-500)*0.5f,(Screen.height-70)*0.5f,500,70),"Do you want to restart this chapter?",myGUISkin.box);
				
				//Start game, with last level start
				if(GUI.Button(new Rect((Screen.width - 40) * 0.5f - 40 , (Screen.height - 30) * 0.5f + 10, 40, 30),"Yes",myGUISkin.button)){
					// Action 10 reloads the current chapter. The death screen's restart button
					// reaches the same action.
					doButtonAction(10);
					sureReset = false;
				}
				
				if(GUI.Button(new Rect((Screen.width - 40) * 0.5f + 20, (Screen.height - 30) * 0.5f + 10,  40, 30),"No",myGUISkin.button)){
					sureReset = false;
				}
			}else if(options){
				
				// Draw a semitransparent black box behind the menu
				GUI.Box(new Rect((Screen.width-200)*0.5f,(Screen.height-200)*0.5f,200,200),string.Empty,myGUISkin.customStyles[0]);
				
				GUI.Box(new Rect((Screen.width-200)*0.5f,(Screen.height-200)*0.5f,200,200),"Options",myGUISkin.box);

				GUI.Box(new Rect((Screen.width-180)*0.5f,(Screen.height-140)*0.5f,180,50),"Volume",myGUISkin.box);
				
				// Writes the global listener volume, clamped by the slider to 0 to 1, on every GUI
				// call while options is open.
				AudioListener.volume = GUI.HorizontalSlider(new Rect((Screen.width-160)*0.5f,(Screen.height-80)*0.5f,160,20),AudioListener.volume ,0,1);

				GUI.Box(new Rect((Screen.width-180)*0.5f,(Screen.height-30)*0.5f,180,50),"Mouse sensitivity",myGUISkin.box);
				
				playerData.MouseSense = GUI.HorizontalSlider(new Rect((Screen.width-160)*0.5f,(Screen.height+30)*0.5f,160,20),playerData.MouseSense ,0,1);

				if(GUI.Button(new Rect((Screen.width - 80) * 0.5f , (Screen.height + 100) * 0.5f, 80, 30),"Close",myGUISkin.button)){
					options = false;
				}

				// Reapplied on each GUI call while options is open. A sensitivity of 0.5 gives 15
				// horizontally and 10 vertically. Both lookups need a MouseLook on this object and
				// on a child named Main Camera. If Find returns null, the call throws.
				GetComponent<MouseLook>().sensitivityX = 30 * playerData.MouseSense;
				transform.Find("Main Camera").GetComponent<MouseLook>().sensitivityY = 20 * playerData.MouseSense;
			}else{//draw buttons
				string[] Names = {"Continue","Restart Level","Options","Exit to Menu"};

				for (int loop = 0; loop < Names.Length; loop++) {
					// The loop index is the action code: 0 Continue, 1 Restart Level (which asks
					// first), 2 Options, 3 Exit to Menu.
					if(GUI.Button(new Rect((Screen.width-width)*0.5f,(Screen.height-height)*0.5f +loop*offset -(Names.Length-1)*offset*0.5f,width,height),Names[loop],myGUISkin.button)){
						doButtonAction(loop);
					}
				}
			}
		}else if(ShowNote){
			
			if(StoryNote){
				int NoteSizeX = 500;
				int NoteSizeY = 500;
				
				GUI.Box(new Rect((Screen.width-NoteSizeX)*0.5f,(Screen.height-NoteSizeY)*0.5f,NoteSizeX,NoteSizeY),NoteTitle,myGUISkin.box);
				GUI.Label(new Rect((Screen.width-NoteSizeX +20)*0.5f,(Screen.height-NoteSizeY +60)*0.5f,NoteSizeX-20,NoteSizeY -80),this.NoteText, myGUISkin.textArea);
				
				//Just shows title and text
				if(GUI.Button(new Rect((Screen.width-width)*0.5f,(Screen.height+NoteSizeY-height*3)*0.5f,width,height),"continue",myGUISkin.button)){
					if(!ShowMenu){//Dont show if you want to exit to main menu
						StoryNote = false;
						Screen.lockCursor = true;
						ShowNote = false;
					}
				}
			}else{
				int NoteSizeX = 300;
				int NoteSizeY = 450;

				int TextSizeX = 270;
				int TextSizeY = 270;
				
				//Note Background
				myGUISkin.box.normal.background = NotePadTex;
				
				GUI.Box(new Rect((Screen.width-NoteSizeX)*0.5f,(Screen.height-NoteSizeY)*0.5f,NoteSizeX,NoteSizeY),NoteTitle,myGUISkin.box);
				
				myGUISkin.box.normal.background = savedTex;
				
				
				//Note Page
				GUI.TextArea(new Rect((Screen.width-TextSizeX)*0.5f,(Screen.height-TextSizeY -120)*0.5f,TextSizeX,TextSizeY),this.NoteText, myGUISkin.textArea);
				
				//Draw completely transperant box over to drag over text
				GUI.Box(new Rect((Screen.width-TextSizeX)*0.5f+4,(Screen.height-TextSizeY -120)*0.5f+4,TextSizeX-8,TextSizeY-8),string.Empty,myGUISkin.box);
			}
			
			
		}else{
			// Subtitle set by setLevel, shown only when no menu or note is open. setLevel clears
			// it on its next call.
			if(!subText.Equals(string.Empty)){
				GUI.Label(new Rect(Screen.width * 0.5f -200, Screen.height * 0.5f + 70, 400,40),subText,myGUISkin.customStyles[1]);
			}
		}
	}

	//Will receive the picked menu choice.
	private void doButtonAction( int i){
		// Cleared first, so any action dismisses a pending restart confirmation. Case 1 sets it
		// again.
		sureReset = false;

		string characterXML;
		Vector3 vecTemp;
		Quaternion quatTemp;
		switch(i){
		case 0:
			// The cursor stays unlocked if a note is still open, so the note remains usable after
			// the menu closes.
			if(!ShowNote){
				Screen.lockCursor = true;
			}
			ShowMenu = false;
			break;
		case 1:
			sureReset = true;
				break;
		case 10:
			// Only scenes 1 to 3 have a spawn point, and in any other scene restart does nothing.
			// Each case spawns a new character at a fixed position and facing, destroys this one,
			// and reloads the same scene index.
			switch (Application.loadedLevel){
			case 1:
                vecTemp = new Vector3(142.8217f, 2.829016f, 96.37688f);
				quatTemp = Quaternion.Euler(0,95,0);
				createCharacter(vecTemp,quatTemp);
				// createCharacter has already copied playerData and CharacterPrefab across before
				// this object is destroyed.
				Destroy(transform.gameObject);

				Application.LoadLevel(1);
				break;
			case 2:
                vecTemp = new Vector3(9.105382f, 3.753112f, 130.4121f);
				quatTemp = Quaternion.Euler(0,270,0);
				createCharacter(vecTemp,quatTemp);
				Destroy(transform.gameObject);
				
				Application.LoadLevel(2);
				break;
			case 3:
				vecTemp = new Vector3(-131.2107f, 3.180382f, 9.717048f);
				quatTemp = Quaternion.Euler(0,180,0);
				createCharacter(vecTemp,quatTemp);
				Destroy(transform.gameObject);
				
				Application.LoadLevel(3);
				break;
			default:
				break;
			}
				
			break;
		case 2:
			options = true;
			break;
		case 3:
		// Exit path shared by the pause menu and the death screen.
		case 11:
			//go to menu screen
			Time.timeScale = 1f;
			
			    // Merges before writing. The unlocked level comes from the file on disk, then the
			    // in-memory data, including the current sensitivity, is written back. This keeps
			    // the saved unlock while updating the settings.
			    characterXML = GameStateXML.LoadXML("SaveGame.xml");
				PlayerData RefreshPlayerData = (PlayerData) GameStateXML.DeserializeObject(characterXML, "PlayerData");
				playerData.UnlockedLevel = RefreshPlayerData.UnlockedLevel;
				
				characterXML = GameStateXML.SerializeObject(playerData, "PlayerData");
				GameStateXML.CreateXML("SaveGame.xml",characterXML);
			Debug.Log(characterXML);
			Application.LoadLevel(0);
			break;
		default:
			break;
		}
		
	}
	/// <summary>
	/// Stores the note state that OnGUI reads. The keys Level1, Level2 and Level3 are replaced by
	/// built-in chapter intro passages; any other text is shown as given.
	/// </summary>
	public void Note(bool state, string text, string title, bool isStoryNote){
		ShowNote = state;
		NoteTitle = title;
		StoryNote = isStoryNote;
		switch(text){
		case"Level1":
			NoteText = 
 
"You awaken slowly and feel a bit confused...\n" +
"Until everything comes rushing back!" +

"\n\nHow the plane on its way over the atlantic ocean, in an instant " +
"was engulfed in flames and speeding toward the open sea." +

"\nHowever, you can hardly remember anything from when the plane crashed into " +
"the sea or how you ended up here...\n\n...wherever here is." +
				
"\n\nAfter a few seconds you realize that you are in some kind of " +
"weird space suit, with a helmet light on top." +

"\n\nAlso, you feel that your wounds has mostly healed, even thought they're" +
" still are a bit sore.\n" +
				
"\nYou have so many questions, and there must be someone here that can answer them. " +
"Someone must have found you...Right?";


			break;
		case"Level2":
			NoteText = 

"As you try to jump down the pile of boxes you lose you balance and falls down on the ground." +

"\n\n*THUD*" +
				
"\n\nThe suit seamed to dampen most of the damage but you realize that in your panic you lost all the power rods you had on you." +
"\nHow clumpsy of you!" +
				
"\n\nAnyway, is there another complex at the end of the tunnel?" +
"\nThere's no time to wait or go back, only forward...";


			break;
		case"Level3":
			NoteText = 
"After that encounter with the \"creature\", or whatever it was, you start to wounder what is going on here." +
"\nThere's still things that doesn't seams to make sense." +
				
"\n\nYou also start to doubt that you will ever get out of here." +
				
"\n\nAlso, it seams like you lost the power rods you had on you...again!";
			break;
		default:
			NoteText = text;
			break;
		}

	}
	
	/// <summary>
	/// Only raises progress. When Area exceeds the saved level, it records it, shows an unlock
	/// subtitle, schedules CharacterScript.resetTransport after 3 seconds and saves immediately.
	/// Every call clears the previous subtitle first, so a call with an already unlocked Area hides
	/// the message.
	/// </summary>
	public void setLevel(int Area){
		subText = string.Empty;

		if(playerData.getLevel() < Area){
			playerData.setLevel(Area);
			subText = "Start from chapter "+Area +" unlocked";
			GetComponent<CharacterScript>().Invoke("resetTransport",3f);

		    string characterXML = GameStateXML.SerializeObject(playerData, "PlayerData");
			GameStateXML.CreateXML("SaveGame.xml",characterXML);
			Debug.Log(characterXML);
		}
	}
	
	//Use to Instantiate new player to get around trimessh error
	public void createCharacter(Vector3 pos , Quaternion rot){
		// Instantiate runs the new object's Awake, which gives it its own PlayerData. The next
		// line replaces that with this instance.
		GameObject NewChar =  (GameObject) Instantiate(CharacterPrefab, pos, rot);
		NewChar.GetComponent<PauseMenu>().playerData = playerData;

		NewChar.GetComponent<MouseLook>().sensitivityX 	= 30f * playerData.MouseSense;
		NewChar.transform.Find("Main Camera").GetComponent<MouseLook>().sensitivityY = 20f * playerData.MouseSense;

		// Copied so the new character can spawn a replacement in turn.
		NewChar.GetComponent<PauseMenu>().CharacterPrefab = CharacterPrefab;
	

		// The spawned character starts with its camera and CharacterScript disabled and its
		// HealthandAir audio muted. Nothing here turns them back on.
		NewChar.transform.Find("Main Camera").GetComponent<Camera>().enabled = false;
		NewChar.GetComponent<CharacterScript>().enabled = false;
		NewChar.GetComponent<HealthandAir>().audio.volume = 0;
	}
}

/// <summary>
/// Settings saved to SaveGame.xml under the name PlayerData: the highest unlocked chapter, and a
/// mouse sensitivity that the options slider keeps between 0 and 1.
/// </summary>
public class PlayerData{

	public int UnlockedLevel;
	public float MouseSense;
	
	public PlayerData(){
		MouseSense = 1;
		UnlockedLevel = 0;
	}
	public int getLevel(){
		return UnlockedLevel;
	}
	/// <summary>
	/// Ignores values that are not above the current one, so progress never goes down.
	/// </summary>
	public void setLevel(int a){
		if(a > UnlockedLevel){
			UnlockedLevel = a;
		}
	}
}
