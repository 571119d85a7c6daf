/*
 * Runs the title screen. While idle, the object bobs on a sine wave and OnGUI draws a column of
 * menu buttons whose vertical position follows that bob. Once a start is requested, the object
 * tips forward faster each tick until it passes a threshold. It then hands the audio listener and
 * the start animation, with the loaded save data, to the second camera and destroys itself. Save
 * data is read from XML in Start, and it limits which chapter buttons appear. The options dialog
 * edits it in memory, the reset dialog rewrites its file, and createCharacter passes it to a
 * spawned player.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// The tip step each tick is Fall squared, and Fall grows by 0.02 per tick, so the rotation
    /// speeds up: 0.0004 degrees, then 0.0016, then 0.0036.
    /// </summary>
    private float Fall = 0.02f;
    public GameObject Camera1;
    public GameObject Camera2;
    private Random random;
    /// <summary>
    /// The rest height is captured in Start; it is the baseline for both the bob and valueHere2.
    /// </summary>
    private float ValueY;
    private float Angle;
    private float Srenght;
    private bool newRandom = false;
    /// <summary>
    /// Set by New Game and the chapter buttons; it stops the bob, starts the tip and hides the
    /// whole menu.
    /// </summary>
    private bool Starting;
    private float valueHere = 0.0f;
    /// <summary>
    /// The height offset from rest times 80, subtracted from each button's y. An object 0.25 above
    /// rest gives -20, so every button's y grows by 20.
    /// </summary>
    public float valueHere2;
    public AudioSource audioSplash;
    public GameObject CharacterPrefab;
    private PlayerData playerData;
    public GUISkin myGUISkin;
    /// <summary>
    /// erase and options choose which dialog OnGUI draws; when both are set, the reset dialog wins.
    /// </summary>
    private bool erase;
    private bool options;
    /// <summary>
    /// The layout of the button column; offset is the vertical gap between visible buttons.
    /// </summary>
    public int X, Y, width, height, offset;

    // Use this for initialization
    void Start()
    {
        Screen.lockCursor = false;
        RenderSettings.fog = false;
        RenderSettings.ambientLight = new Color(0.2f, 0.2f, 0.20392156863f, 0.803921568627f);
        ValueY = transform.position.y;
        Srenght = Random.Range(0.1f, 0.4f);
        playerData = new PlayerData();
        // A non-empty file replaces the default PlayerData with the deserialized one; otherwise
        // the defaults stay.
        string data = GameStateXML.LoadXML("SaveGame.xml");
        if (data.ToString() != string.Empty)
        {
            playerData = (PlayerData)GameStateXML.DeserializeObject(data, "PlayerData");
        }
        
    }

    void FixedUpdate()
    {
        if (Starting)
        {
            // Rotates about the local x axis by a negative angle, which drives the quaternion x
            // component below the thresholds checked next.
            transform.Rotate(new Vector3(1, 0, 0), -Fall * Fall);
            Fall += 0.02f;

            // Compares the quaternion x component, not an angle in degrees; past this threshold
            // the splash starts once and is not restarted while it plays.
            if (transform.rotation.x <= -0.7 && !audioSplash.isPlaying)
            {
                audioSplash.Play();
            }

            if (transform.rotation.x <= -0.85)
            {
                // The switch happens once: destroying this object ends these FixedUpdate calls.
                Camera1.GetComponent<AudioListener>().enabled = false;

                Camera2.GetComponent<AudioListener>().enabled = true;

                Camera2.GetComponent<MenuStartAnimation>().enabled = true;

                Camera2.GetComponent<MenuStartAnimation>().playerData = playerData;

                DestroyObject(transform.gameObject); 
            }

        }
        else
        {
            Angle += 0.01f;
            // The idle bob: Angle gains 0.01 per fixed tick, so y swings by Srenght around ValueY.
            float newY = ValueY + Srenght * Mathf.Sin(Angle);
            transform.position = new Vector3(transform.position.x, newY, transform.position.z);
        }

        // Computed in both branches, so the buttons keep tracking the object during the tip as
        // well.
        valueHere2 = (ValueY - transform.position.y) * 80;
    }

    public void StartGame()
    {
        Starting = true;
    }

    void OnGUI()
    {
        if (!Starting)
        {
            string[] myArray = { "New Game", "Chapter 1", "Chapter 2", "Chapter 3", "Chapter 4", "Options", "Reset Data", "Quit" };
            // k counts hidden chapter buttons, so the visible ones close ranks. With getLevel() at
            // 1, indices 2 to 4 are skipped, k becomes -3, and Options (index 5) is drawn in slot
            // 2.
            int k = 0;

            for (int i = 0; i < myArray.Length; i++)
            {
                if (i > playerData.getLevel() && i < 5)
                {
                    k--;
                }
                else
                {
                    // x is (centre + X + slot*10), scaled by 0.63 + height/2000; at a 740 pixel
                    // high screen the factor is exactly 1.0. y is centre + Y - valueHere2 +
                    // slot*offset.
                    if (GUI.Button(new Rect((Screen.width * 0.5f + X + ((i + k) * 10)) * (0.63f + Screen.height / 2000f), Screen.height * 0.5f + Y - valueHere2 + ((i + k) * offset), width, height), myArray[i], myGUISkin.button))
                    {
                        // Receives the original index i, not the on-screen slot, so the actions
                        // stay fixed whichever chapters are hidden.
                        doButtonAction(i);
                    }
                }
            }

            if (erase)
            {
                // Two boxes share one rect: a background style first, then the text box over it.
                GUI.Box(new Rect((Screen.width - 500) * 0.5f, (Screen.height - 70) * 0.5f, 500, 70), string.Empty, myGUISkin.customStyles[0]);
                GUI.Box(new Rect((Screen.width - 500) * 0.5f, (Screen.height - 70) * 0.5f, 500, 70), "Do you really want to reset your progress?", myGUISkin.box);

                if (GUI.Button(new Rect((Screen.width - 40) * 0.5f - 40, (Screen.height - 30) * 0.5f + 10, 40, 30), "Yes", myGUISkin.button))
                {
                    // The defaults are written to the file and read back, so playerData matches
                    // what was saved. If the read comes back empty, the fresh default instance
                    // stays.
                    playerData = new PlayerData();
                    string data = GameStateXML.SerializeObject(playerData, "PlayerData");
                    GameStateXML.CreateXML("SaveGame.xml", data);


                    data = GameStateXML.LoadXML("SaveGame.xml");
                    if (data.ToString() != string.Empty)
                    {
                        playerData = (PlayerData)GameStateXML.DeserializeObject(data, "PlayerData");
                    }
                    erase = false;
                }

                if (GUI.Button(new Rect((Screen.width - 40) * 0.5f + 20, (Screen.height - 30) * 0.5f + 10, 40, 30), "No", myGUISkin.button))
                {
                    erase = false;
                }
            }
            else if (options)
            {
                GUI.Box(new Rect((Screen.width - 200) * 0.5f, (Screen.height - 200) * 0.5f, 200, 200), string.Empty, myGUISkin.customStyles[0]);
                GUI.Box(new Rect((Screen.width - 200) * 0.5f, (Screen.height - 200) * 0.5f, 200, 200), "Options", myGUISkin.box);

                GUI.Box(new Rect((Screen.width - 180) * 0.5f, (Screen.height - 140) * 0.5f, 180, 50), "Volume", myGUISkin.box);
                // The slider writes the global listener volume directly, so the change is heard at
                // once.
                AudioListener.volume = GUI.HorizontalSlider(new Rect((Screen.width - 160) * 0.5f, (Screen.height - 80) * 0.5f, 160, 20), AudioListener.volume, 0.0f, 1.0f);

                GUI.Box(new Rect((Screen.width - 180) * 0.5f, (Screen.height - 30) * 0.5f, 180, 50), "Mouse sensitivity", myGUISkin.box);
                // Changes only the in-memory value, which createCharacter later multiplies into
                // the look sensitivities.
                playerData.MouseSense = GUI.HorizontalSlider(new Rect((Screen.width - 160) * 0.5f, (Screen.height + 30) * 0.5f, 160, 20), playerData.MouseSense, 0.0f, 1.0f);

                if (GUI.Button(new Rect((Screen.width - 80) * 0.5f, (Screen.height + 100) * 0.5f, 80, 30), "Close", myGUISkin.button))
                {
                    options = false;
                }
            }
        }
    }

    private void doButtonAction(int i)
    {
        // Clearing both flags first closes any open dialog; the Options and Reset cases set their
        // own flag back.
        erase = false; options = false;
        switch (i)
        {
            case 0:
                {
                    GetComponent<MainMenu>().StartGame();
                    break;
                }
            case 1:
                {
                    // Each chapter button hides the menu, silences this object's child listener,
                    // spawns the character at a fixed pose for that chapter and loads the scene
                    // with the chapter's number.
                    Starting = true;
                    transform.GetComponentInChildren<AudioListener>().enabled = false;

                    Vector3 placel = new Vector3(142.8217f, 2.829016f, 96.37688f);
                    Quaternion rotl = Quaternion.Euler(0, 95, 0);

                    createCharacter(placel, rotl);

                    Application.LoadLevel(1);
                    break;
                }
            case 2:
                {
                    Starting = true;
                    transform.GetComponentInChildren<AudioListener>().enabled = false;

                    Vector3 placel = new Vector3(9.105382f, 3.753112f, 130.4121f);
                    Quaternion rotl = Quaternion.Euler(0, 270, 0);

                    createCharacter(placel, rotl);

                    Application.LoadLevel(2);
                    break;
                }
            case 3:
                {
                    Starting = true;
                    transform.GetComponentInChildren<AudioListener>().enabled = false;

                    Vector3 placel = new Vector3(-131.2107f, 3.180382f, 9.717048f);
                    Quaternion rotl = Quaternion.Euler(0, 180, 0);

                    createCharacter(placel, rotl);

                    Application.LoadLevel(3);
                    break;
                }
            case 4:
                {
                    break;
                }
            case 5:
                {
                    //Options
                    options = true;
                    break;
                }
            case 6:
                {
                    erase = true;
                    break;
                }
            case 7:
                {
                    Application.Quit();
                    break;
                }
        }
    }

    /// <summary>
    /// Instantiates the prefab at the given pose and passes both the save data and the prefab
    /// itself to its PauseMenu. It scales look sensitivity from MouseSense (0.5 gives 15 on x and
    /// 10 on y), then disables the camera and CharacterScript and mutes the HealthandAir audio.
    /// </summary>
    public void createCharacter(Vector3 pos, Quaternion rot)
    {
        GameObject player = (GameObject)Instantiate(CharacterPrefab, pos, rot);
        player.GetComponent<PauseMenu>().playerData = playerData;
        player.GetComponent<MouseLook>().sensitivityX = 30f * playerData.MouseSense;
        player.transform.Find("Main Camera").GetComponent<MouseLook>().sensitivityY = 20f * playerData.MouseSense;

        player.GetComponent<PauseMenu>().CharacterPrefab = CharacterPrefab;

        player.transform.Find("Main Camera").GetComponent<Camera>().enabled = false;
        player.GetComponent<CharacterScript>().enabled = false;
        player.GetComponent<HealthandAir>().audio.volume = 0.0f;
    }
}
