/*
 * Plays the intro that follows the title screen as two coroutines running side by side. PlayIntro
 * switches stage cameras on a fixed timetable and ends by spawning the player and loading scene 1.
 * StartFading fades the credit texts in and out and lifts the full-screen cover. FixedUpdate
 * drifts the current text sideways while it shows. After the first text it also sinks and spins
 * the human, and it raises masses or damps torque according to the active camera index. A left
 * click opens a skip dialog whose Yes does the same spawn and load as the timetable's end.
 */
using UnityEngine;
using System.Collections;

public class MenuStartAnimation : MonoBehaviour
{
    /// <summary>
    /// The alpha of the full-screen cover box: it starts opaque and FadeTexture lowers it to 0.
    /// </summary>
    float alphaValue = 1f;
    public float fadeDuration = 1f;
    /// <summary>
    /// While set, offset gains 0.0003 per fixed tick. Labels shift right by offset times the screen
    /// width, and the secondary lines by twice that.
    /// </summary>
    private bool moveing;

    public PlayerData playerData;

    private float offset;
    public GameObject WingR;
    public GameObject WingL;
    public GameObject Generator1;
    public GameObject Rgen2;
    public GameObject body;
    public GameObject Sun;
    public GameObject CharacterPrefab;
    public ParticleSystem seaParticle;
    public GameObject human;
    public GameObject HumanFinder;
    public GameObject Stage;
    public GameObject waterPlane;
    public GUISkin myGUISkin;
    private Camera Stagecamera;
    private bool Skip;
    /// <summary>
    /// Set by StartFading after the first title text; it turns on the sinking and the mass changes
    /// in FixedUpdate.
    /// </summary>
    private bool Unpause;
    /// <summary>
    /// Indexes the x, y and text tables in OnGUI; StartFading raises it from 0 to 9, so it stays
    /// within their ten entries.
    /// </summary>
    private int textNumber = 0;
    /// <summary>
    /// The number of the active stage camera, which is looked up by the child name "Camera N".
    /// </summary>
    private int CamCount = 0;

    void Start()
    {
        alphaValue = 1f;

        Color myColor = myGUISkin.label.normal.textColor;
        // The labels start fully transparent; the fades raise alpha on these same skin styles.
        myColor.a = 0;
        myGUISkin.label.normal.textColor = myColor;
        myGUISkin.customStyles[1].normal.textColor = myColor;

        human.transform.Find("Bubbles").GetComponent<ParticleSystem>().Play();
        Stagecamera = Stage.transform.Find("Camera 0").gameObject.GetComponent<Camera>();
        Stagecamera.enabled = true;
        RenderSettings.fog = true;
        human.GetComponent<MeshRenderer>().enabled = true;

        seaParticle.Play();
        audio.Play();

        // The camera timetable and the text fades run in parallel, each from its own coroutine.
        StartCoroutine("PlayIntro");
        StartCoroutine(StartFading());
        Sun.GetComponent<Light>().intensity *= 0.2f;

        // Queue 10000 is higher than standard geometry, so the bubbles render after it.
        human.transform.Find("Bubbles").GetComponent<ParticleSystem>().renderer.material.renderQueue = 10000;
    }

    void Update()
    {
        // Polled in Update because a button-down lasts one frame, and FixedUpdate can miss it.
        if (Input.GetMouseButtonDown(0))
        {
            Skip = true;
        }
    }

    void FixedUpdate()
    {
        if (moveing)
        {
            offset += 0.0003f;
        }

        if (Unpause)
        {
            Vector3 human_pos = human.transform.position;
            // The human sinks 0.0098 per tick, and the bubbles turn against the human's spin;
            // their emission shrinks by 0.5 percent each tick.
            human_pos.y -= 0.0098f;
            human.transform.Rotate(0, 0.01f, 0);
            human.transform.Find("Bubbles").Rotate(0, -0.01f, 0);
            human.transform.Find("Bubbles").GetComponent<ParticleSystem>().emissionRate *= 0.995f;
            human.transform.position = human_pos;

            // Grows by 3 per tick while below 3000, so it stops at or just past the cap.
            if (body.rigidbody.mass < 3000)
                body.rigidbody.mass += 3;

            switch (CamCount)
            {
                case 0:
                    if (Generator1.rigidbody.mass < 2500)
                        Generator1.rigidbody.mass += 10;
                    break;
                case 1:
                    break;
                case 2:
                    if (body.rigidbody.mass < 10000)
                        body.rigidbody.mass += 20;

                    if (WingL.rigidbody.mass < 4000)
                        WingL.rigidbody.mass += 40;         
                    break;
                case 3:
                    break;
                case 4:
                    // CamCount reaches 4 together with the enabled constant force, and the torque
                    // loses 0.3 percent per tick, about 26 percent after 100 ticks.
                    Vector3 torque = HumanFinder.constantForce.torque;
                    torque *= 0.997f;
                    HumanFinder.constantForce.torque = torque;
                    break;
                case 5:
                    break;
            }
        }    
    }

    IEnumerator PlayIntro()
    {
        // The timetable is 15.4 s, three gaps of 20.6 s and a final 11 s, so scene 1 loads about
        // 88 s after Start.
        yield return new WaitForSeconds(15.4f);
        NextCamera();
		
		yield return new WaitForSeconds(20.6f);
		NextCamera();

        yield return new WaitForSeconds(20.6f);
        NextCamera();
        waterPlane.GetComponent<MeshRenderer>().enabled = false;
        Progress();

        yield return new WaitForSeconds(20.6f);
        NextCamera();
        Progress();
        HumanFinder.constantForce.enabled = true;

        yield return new WaitForSeconds(11f);
        GetComponent<AudioListener>().enabled = false;

        Screen.lockCursor = true;

        GetComponent<AudioListener>().enabled = false;

        // The same spawn pose and scene as the skip button's Yes branch.
        Vector3 pos = new Vector3(142.8217f, 2.829016f, 96.37688f);
        Quaternion rot = Quaternion.Euler(0, 95, 0);

        createCharacter(pos, rot);

        Application.LoadLevel(1);
    }

    void Progress()
    {
        // Each call triples the emission and darkens the start colour to 60 percent, with alpha
        // reset to 1 by the three-argument Color. It halves the fog colour. After both calls,
        // emission is 9 times the original and the fog is a quarter.
        seaParticle.emissionRate *= 3;
        seaParticle.startColor = new Color(seaParticle.startColor.r * 0.6f, seaParticle.startColor.g * 0.6f, seaParticle.startColor.b * 0.6f);
        // Advances the system by 10 seconds, so the denser particles show at once instead of
        // building up.
        seaParticle.Simulate(10);
        RenderSettings.fogColor *= 0.5f;
    }

    void NextCamera()
    {
        // The stage needs a child named "Camera " plus the new count; otherwise the lookup fails.
        Stagecamera.enabled = false;
        CamCount++;
        Stagecamera = Stage.transform.Find("Camera " + CamCount).gameObject.GetComponent<Camera>();
        Stagecamera.enabled = true;
    }

    void OnGUI()
    {
        // Screen fractions for each textNumber: ten entries, matching both text tables.
        float[] x = { 0.2f, 0.2f, 0.4f, 0.4f, 0, 0, 0.4f, 0.4f, 0, 0 };
        float[] y = { 0.4f, 0.2f, 0.2f, 0.6f, 0.2f, 0.6f, 0.2f, 0.6f, 0.6f, 0 };

        Color fadeColor = GUI.color;

        // The cover is drawn with alphaValue, then GUI.color is restored so the labels are
        // unaffected.
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alphaValue);
        GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty, myGUISkin.customStyles[0]);
        GUI.color = fadeColor;

        string[] _Texts =
        {
            "A school project presents:",
            "A game made with Unity 3D",
            "Game Developer:",
            "Game programmer:",
            "Music:",
            "Sound effects:",
            "Textures:",
            "Special thanks to:",
            "And so it begins...",
            ""
        };

        string[][] _Texts2 =
        {
            new string[0],
            new string[0],
            new string[]{"Erik Lindqvist"},
            new string[]{"Erik Lindqvist"},
            new string[]{@"""Intro"": Erik Lindqvist", @"""Outro"": Erik Lindqvist"},
            new string[]{"Tom Harlow (http://soundbible.com)", "FreeSFX (http://www.freesfx.co.uk)"},
            new string[]{"Free Stock Textures (http://freestocktextures.com)"},
            new string[]{"Olof Sandberg (Teacher)", "My family and friends", "and HOH SIS for the JOJ" },
            new string[0],
            new string[0]
        };

        GUI.Label(new Rect((Screen.width * x[textNumber]) + (offset * Screen.width), Screen.height * y[textNumber], 1000, 1000),
           _Texts[textNumber], myGUISkin.label);

        for (int i = 0; i < _Texts2[textNumber].Length; i++)
        {
            // The secondary lines sit 225 pixels left of the title's x and start 64 pixels below
            // it, 40 pixels apart.
            GUI.Label(new Rect((Screen.width * x[textNumber]) + (offset * Screen.width * 2.0f) - 225, (Screen.height * y[textNumber]) + 64 + (i * 40), 500, 50),
              _Texts2[textNumber][i], myGUISkin.customStyles[1]);
        }

        if (Skip)
        {
            GUI.Box(new Rect((Screen.width - 500) * 0.5f, (Screen.height - 80) * 0.5f, 500, 70), string.Empty, myGUISkin.customStyles[0]);
            GUI.Box(new Rect((Screen.width - 500) * 0.5f, (Screen.height - 80) * 0.5f, 500, 70), "Do you really want to skip this *awesome* intro?", myGUISkin.box);

            if (GUI.Button(new Rect((Screen.width - 40) * 0.5f - 40, (Screen.height - 30) * 0.5f + 10, 40, 30), "Yes", myGUISkin.button))
            {
                Screen.lockCursor = true;

                GetComponent<AudioListener>().enabled = false;

                Vector3 pos = new Vector3(142.8217f, 2.829016f, 96.37688f);
                Quaternion rot = Quaternion.Euler(0, 95, 0);

                createCharacter(pos, rot);

                Application.LoadLevel(1);
            }

            if (GUI.Button(new Rect((Screen.width - 40) * 0.5f + 20, (Screen.height - 30) * 0.5f + 10, 40, 30), "No", myGUISkin.button))
            {
                Skip = false;
            }
        }
    }

    /// <summary>
    /// Waits 1 s, fades the first title in for 0.82 s, holds it 1.23 s and fades it out for 0.82 s.
    /// It then releases Generator1 and fades the cover out over 1 s. Each of the eight credit texts
    /// after that takes 10.3 s: label in, lines in, a 3.09 s hold, both out, then a 3.09 s pause.
    /// </summary>
    IEnumerator StartFading()
    {
        yield return new WaitForSeconds(1);

        float speedMulti = 4.1f;
        moveing = true;

        yield return StartCoroutine(FadeLabel(0f, 1f, 0.2f * speedMulti, myGUISkin.label));

        yield return new WaitForSeconds(0.3f * speedMulti);

        yield return StartCoroutine(FadeLabel(1f, 0f, 0.2f * speedMulti, myGUISkin.label));

        moveing = false;
        offset = 0;
        textNumber++;

        yield return new WaitForSeconds(0.3f * speedMulti);

        Unpause = true;

        // Raises WingR's mass to at least 5000; a larger mass is left alone.
        if (WingR.rigidbody.mass < 5000)
            WingR.rigidbody.mass = 5000;

        Generator1.rigidbody.useGravity = true;
        Generator1.GetComponent<Buoyancy>().enabled = true;
        Generator1.GetComponentInChildren<ParticleSystem>().Stop();
        Generator1.collider.enabled = true;

        yield return StartCoroutine(FadeTexture(1f, 0f, 1f));

        for (int i = 1; i < 9; i++)
        {
            speedMulti = 10.3f;
            moveing = true;

            // The two styles fade one after the other, not together, each over 1.03 s.
            yield return StartCoroutine(FadeLabel(0f, 1f, 0.1f * speedMulti, myGUISkin.label));
            yield return StartCoroutine(FadeLabel(0f, 1f, 0.1f * speedMulti, myGUISkin.customStyles[1]));

            yield return new WaitForSeconds(0.3f * speedMulti);

            yield return StartCoroutine(FadeLabel(1f, 0f, 0.1f * speedMulti, myGUISkin.label));
            yield return StartCoroutine(FadeLabel(1f, 0f, 0.1f * speedMulti, myGUISkin.customStyles[1]));

            moveing = false;
            offset = 0;
            textNumber++;

            yield return new WaitForSeconds(0.3f * speedMulti);
        }
    }

    IEnumerator FadeLabel(float startLevel, float endLevel, float time, GUIStyle style)
    {
        Color fadeColor = style.normal.textColor;
        float speed = 1 / time;

        // t advances by deltaTime/time each frame; with time at 1.03 and 60 frames per second,
        // that is about 62 frames. The last alpha written comes from the final t below 1. A fade
        // toward a value under 0.5 is then set to exactly 0, while a fade up keeps that last
        // value.
        for (float t = 0.0f; t < 1; t += Time.deltaTime * speed)
        {
            float a = Mathf.Lerp(startLevel, endLevel, t);
            fadeColor.a = a;
            style.normal.textColor = fadeColor;
            yield return 0;
        }

        if (endLevel < 0.5f)
        {
            fadeColor.a = 0.0f;
            style.normal.textColor = fadeColor;
        }
    }

    IEnumerator FadeTexture(float startLevel, float endLevel, float time)
    {
        // The same stepping as FadeLabel, but it writes alphaValue, which OnGUI applies to the
        // cover box.
        float speed = 1 / time;

        for (float t = 0.0f; t < 1; t += Time.deltaTime * speed)
        {
            float a = Mathf.Lerp(startLevel, endLevel, t);
            alphaValue = a;
            yield return 0;
        }

        if (endLevel < 0.5f)
        {
            alphaValue = 0.0f;
        }
    }

    /// <summary>
    /// Sets up the spawned player in the same way as the title screen's spawn method, and also
    /// calls setLevel(1) on its PauseMenu.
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
        player.GetComponent<PauseMenu>().setLevel(1);
    }
}
