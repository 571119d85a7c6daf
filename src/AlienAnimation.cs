/*
 * Animates a set of alien scene objects, picking the behaviour per object from alienType: bobbing
 * and spinning, tilting by a size value, a rocking boat, paired teleporters, power generators and
 * a controller. Generators read bool1 as the requested power state and powered as the current one;
 * UpdateGenerator reconciles the two, ramping size through the Generator coroutine and passing the
 * change on to the objects in extraobjects. The Controller case lights and plays extraobjects[0]
 * only while every linked AlienAnimation has a size of at least 7.9. The Boat runs doThing, an
 * ending sequence that shows notes, fades a full-screen box and two story labels drawn in OnGUI,
 * then reloads scene 0.
 */
using UnityEngine;
using System.Collections;

public class AlienAnimation : MonoBehaviour {
	public GUISkin myGUISkin;
	
	public enum AlienType{None, Circling, Moveing, Rotating, Boat, Transport, Generator, Controller} 
	/// <summary>
	/// Captured in Awake so that every oscillation is an offset from the placed pose and does not
	/// build up frame after frame.
	/// </summary>
	private Vector3 StartPos;
	private Vector3 StartRot;
	
	public AlienType alienType;
	public float angle; // 0 to 2*Pi
	public float size;
	public float speed;
	public float sizespeed;
	public bool bool1;
	public float alphaValue;
	public float side;
	public GameObject[] extraobjects;
	public bool powered;
	/// <summary>
	/// Index into both story arrays in OnGUI; doThing raises it three times, from 1 to 4, the last
	/// index of each five-entry array.
	/// </summary>
	public int abc = 1;
	
	// Use this for initialization
	void Awake() {
		StartPos = transform.localPosition;
		StartRot = transform.localRotation.eulerAngles;
	}
	void Start () {
		// Start runs on the first frame the component is enabled, so a Boat placed disabled begins
		// this sequence only when doAction enables it.
		if(alienType == AlienType.Boat) 
			StartCoroutine("doThing");
	}

	
	// Update is called once per frame
	void Update () {
	switch(alienType) {
		case AlienType.Controller:

			// Swings intensity between 0 and 2, one cycle about every 1.57 s (2π / 4).
			light.intensity = Mathf.Sin(Time.time*4)+1;
			audio.pitch = Time.timeScale;
			// Near-zero timescale also mutes extraobjects[0]; once time runs again a muted one gets
			// pitch 1 back, and a pitch set elsewhere (as AlienPuzzle sets it) is left alone.
			if(Time.timeScale < 0.1f) {
				extraobjects[0].audio.pitch = 0.0f;
			}
			else if(extraobjects[0].audio.pitch == 0.0f) {
				extraobjects[0].audio.pitch = 1.0f;
			}
			// Here size and speed act as time marks in seconds: once playback passes size, it
			// jumps back to speed, looping that stretch of the clip.
			if(extraobjects[0].audio.time > size) extraobjects[0].audio.time = speed;
			
			transform.GetChild(0).audio.pitch = Time.timeScale;
			break;
		}
	}
	
	void FixedUpdate() {
		// Inside FixedUpdate, Time.deltaTime returns the fixed step, so the phase advances by
		// sizespeed radians per second.
		angle += Time.deltaTime * sizespeed; // keep this in 0 to 2*Pi
	
		// Wraps the phase once, e.g. 6.30 becomes about 0.017.
		if(angle >= 2*Mathf.PI) {
			angle -= 2*Mathf.PI;
		}
	
		switch (alienType) {
			case AlienType.Circling:
				// Spins about the local y axis at 10 × size degrees per second.
				transform.Rotate(Time.deltaTime * size*new Vector3(0,10,0));
				Vector3 localPos = transform.localPosition;
				// Bobs up to ±speed around the start height.
				localPos.y = StartPos.y + Mathf.Sin(angle) * speed; // sine function in y, cos in x
				transform.localPosition = localPos;
				break;
			case AlienType.Moveing:
				localPos = transform.Find("AreaBase3Alien2/Sphere").localPosition;
				// Sphere height follows size: size 0 gives 64, size 100 gives 94.
				localPos.y = 64.0f+30.0f * size * 0.01f;
				transform.Find("AreaBase3Alien2/Sphere").localPosition = localPos;
				break; 
			case AlienType.Rotating:
				Quaternion rot = transform.localRotation;
				// Tilts back from the start pose by 0.16° per unit of size, e.g. size 50 gives 8°.
				rot = Quaternion.Euler(StartRot.x-16.0f*size*0.01f, StartRot.y, StartRot.z); 
				transform.localRotation = rot;
				break; 
			case AlienType.Boat:
				rot = transform.localRotation;
				// The z term runs a quarter cycle ahead of the x term, so the boat leans in a
				// circle with an amplitude of size degrees.
				rot = Quaternion.Euler(StartRot.x + Mathf.Sin(angle)*size, StartRot.y, StartRot.z + Mathf.Sin(angle + Mathf.PI/2)*size); 
				transform.localRotation = rot;
				// powered is set late in doThing; from then on each fixed step turns the player by
				// its own forward vector scaled by -8.85, used as Euler angles.
				if(powered) {
					if(GameObject.FindGameObjectWithTag("Player") != null) {
						GameObject body = GameObject.FindGameObjectWithTag("Player");
						Vector3 dir = -(body.transform.forward*8.85f);
						body.transform.Rotate(dir);
					}
				}
					break;
			case AlienType.Controller:
				// Returning early leaves the tag and light as they were.
				if(bool1) { // door open
					if(extraobjects[0].audio.isPlaying) {
						extraobjects[0].audio.Stop();
					}
					return;
				}
				// A single linked object below 7.9 is enough to silence the hum and hide the
				// light.
				foreach(GameObject go in extraobjects) {
					if(go.GetComponent<AlienAnimation>() != null) {
						if(go.GetComponent<AlienAnimation>().size < 7.9f) {
							if(extraobjects[0].audio.isPlaying) {
								extraobjects[0].audio.Stop();
							}
							light.enabled = false;
							return;
						}
					}
				}
				extraobjects[0].GetComponent<MeshRenderer>().enabled = true;
				extraobjects[0].GetComponent<Light>().enabled = true;
				if(!extraobjects[0].audio.isPlaying) {
					extraobjects[0].audio.Play();
				}

				// The scale of extraobjects[0] decides the state: above 1 the controller takes the
				// "Action" tag, full volume and its light; otherwise it is untagged, quieter and
				// dark.
				if(extraobjects[0].transform.localScale.x > 1.0f) {
					tag = "Action";
					light.enabled = true;
					extraobjects[0].audio.volume = 1.0f;
				}
				else {
					tag = "Untagged";
					extraobjects[0].audio.volume = 0.33f;
					light.enabled = false;
				}
				break;
		
			default:
				break;
		}
	}
	
	public void OnTriggerEnter(Collider other) {
		// bool1 arms the pad. The player is sent to the sibling pad, named A1 or A2, whose bool1
		// is cleared so that arriving inside its trigger does not send them straight back;
		// OnTriggerExit arms it again once they step off.
		if(other.tag.Equals("Player") && alienType == AlienType.Transport && bool1) {
			if(name.Equals("A2")) {
				other.transform.position = transform.parent.Find("A1").position;
				transform.parent.Find("A1").GetComponent<AlienAnimation>().bool1 = false;
				audio.Play();
				transform.parent.Find("A1").audio.Play();
			}
			else {
				other.transform.position = transform.parent.Find("A2").position;
				transform.parent.Find("A2").GetComponent<AlienAnimation>().bool1 = false;
				audio.Play();
				transform.parent.Find("A2").audio.Play();
			}
		}
	}
	
	// For use in the teleporter
	public void OnTriggerExit(Collider other) {
		if(other.tag.Equals("Player") && alienType == AlienType.Transport) {
			GetComponent<AlienAnimation>().bool1 = true;
		}
	}
	
	IEnumerator doThing () {
		yield return new WaitForSeconds(6.0f);
		
		// Toggled once here and once more before the second note, so the lock ends up as it was.
		Screen.lockCursor = !Screen.lockCursor;
		string revelation = "After you pressed the button you start to hear weird sounds.\n" +
			"It kind of sounds like a weird language.\n\n" +
			"Then you suddenly realize what this is. You used the three frequencies to change the properties" + 
			" of the beam and when you pressed the button the beam searched for a signal, or something...\n\n" + 
			"...and it got something. The machine picked up a signal from outer space. There are other species" +
			" out there, right now.\n\nWe are definitely not alone!";
		GameObject.FindGameObjectWithTag("Player").GetComponent<PauseMenu>().Note(true, revelation, "The revelation", true);
		
		yield return new WaitForSeconds(23.0f);
		
		// If no player is found, "Hella" stays where it is.
		Vector3 pos = transform.Find("Hella").position;
		if(GameObject.FindGameObjectWithTag("Player") != null) {
			GameObject body = GameObject.FindGameObjectWithTag("Player");
			pos = body.transform.position;
			transform.Find("Hella").position = pos;
		}
		Screen.lockCursor = !Screen.lockCursor;
		
		string warning = "You suddenly get the feeling that you are beeing watched...";
		GameObject.FindGameObjectWithTag("Player").GetComponent<PauseMenu>().Note(true, warning, "Right behind you!", true);
		
		yield return new WaitForSeconds(0.2f);
		
		transform.Find("Hella").audio.Play();
		
		yield return new WaitForSeconds(1.0f);
		
		// Also switches on the story labels in OnGUI.
		powered = true;
		if(GameObject.FindGameObjectWithTag("Player") != null) {
			GameObject body = GameObject.FindGameObjectWithTag("Player");
			body.transform.Find("Falling").audio.clip = body.GetComponent<HealthandAir>().FallHitDmg;
			body.transform.Find("Falling").audio.volume = 1.0f;
			body.transform.Find("Falling").audio.Play();
			// Turns off player look and movement, then queues Ending on CharacterScript 7 s later.
			body.GetComponent<MouseLook>().enabled = false;
			body.GetComponent<CharacterScript>().thisCamera.GetComponent<MouseLook>().enabled = false;
			body.GetComponent<CharacterScript>().enabled = false;
			body.GetComponent<CharacterScript>().Invoke("Ending",7.0f);
		}
		
		yield return new WaitForSeconds(0.3f);
		
		// Both label styles are set fully transparent first, so the story text stays hidden until
		// FadeLabel brings it in.
		Color fadeColor1 = (myGUISkin.label).normal.textColor;
	    fadeColor1.a = 0.0f;
	    myGUISkin.label.normal.textColor = fadeColor1;
		myGUISkin.customStyles[1].normal.textColor = fadeColor1;
		
		// Each FadeTexture call drives alphaValue, the opacity of the full-screen box drawn in
		// OnGUI.
		yield return StartCoroutine(FadeTexture(0.0f, 1.0f, 7.0f));
		
		extraobjects[0].audio.Stop();
		GameObject.Find("Seas").GetComponent<AudioSource>().Play();
		GameObject.Find("Endcamera").GetComponent<Camera>().enabled = true;
		GameObject.Find("Endcamera").GetComponent<AudioListener>().enabled = true;
		
		yield return StartCoroutine(FadeTexture(1.0f, 0.0f, 4.0f));

		side = 0;
		GameObject.Find("Music").GetComponent<AudioSource>().Play();
		
		// The top line and the lower line fade in one after the other, about 1 s each.
		yield return StartCoroutine(FadeLabel(0.0f, 1.0f, 1.0f, myGUISkin.customStyles[1]));
		yield return StartCoroutine(FadeLabel(0.0f, 1.0f, 1.0f, myGUISkin.label));
		
		yield return new WaitForSeconds(3.0f);

		yield return StartCoroutine(FadeLabel(1.0f, 0.0f, 1.0f, myGUISkin.customStyles[1]));
		yield return StartCoroutine(FadeLabel(1.0f, 0.0f, 1.0f, myGUISkin.label));
		
		// The line index only changes while both labels are faded out.
		abc++;
		side = 0;
		
		yield return StartCoroutine(FadeLabel(0.0f, 1.0f, 1.0f, myGUISkin.customStyles[1]));
		yield return StartCoroutine(FadeLabel(0.0f, 1.0f, 1.0f, myGUISkin.label));
		
		yield return new WaitForSeconds(3.0f);

		yield return StartCoroutine(FadeLabel(1.0f, 0.0f, 1.0f, myGUISkin.customStyles[1]));
		yield return StartCoroutine(FadeLabel(1.0f, 0.0f, 1.0f, myGUISkin.label));

		if(alienType == AlienType.Boat) {
			MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();
			for(int i = 0; i < renderers.Length; i++) {
				renderers[i].enabled = true;
			}
		}
		
		yield return new WaitForSeconds(2.0f);

		transform.Find("Splash").GetComponent<AudioSource>().Play();
		
		yield return new WaitForSeconds(2.0f);
		
		abc++;
		side = 0;

		yield return StartCoroutine(FadeTexture(0.0f, 1.0f, 4.0f));
		
		yield return StartCoroutine(FadeLabel(0.0f, 1.0f, 1.0f, myGUISkin.customStyles[1]));
		yield return StartCoroutine(FadeLabel(0.0f, 1.0f, 1.0f, myGUISkin.label));
		
		yield return new WaitForSeconds(3.0f);

		yield return StartCoroutine(FadeLabel(1.0f, 0.0f, 1.0f, myGUISkin.customStyles[1]));
		yield return StartCoroutine(FadeLabel(1.0f, 0.0f, 1.0f, myGUISkin.label));
		
		abc++;
		side = 0;

		yield return StartCoroutine(FadeLabel(0.0f, 1.0f, 1.0f, myGUISkin.customStyles[1]));
		yield return StartCoroutine(FadeLabel(0.0f, 1.0f, 1.0f, myGUISkin.label));
		
		yield return new WaitForSeconds(3.0f);

		yield return StartCoroutine(FadeLabel(1.0f, 0.0f, 1.0f, myGUISkin.customStyles[1]));
		yield return StartCoroutine(FadeLabel(1.0f, 0.0f, 1.0f, myGUISkin.label));
		
		yield return new WaitForSeconds(2.0f);

		// Reloads the scene at build index 0.
		Application.LoadLevel(0);
		
	}
	
	void OnGUI() {
		if(alienType == AlienType.Boat) {
			// GUI.color is saved and restored so that only the box takes alphaValue.
			Color normal = GUI.color;
			GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alphaValue);
			GUI.Box(new Rect(0, 0, Screen.width, Screen.height), "", myGUISkin.customStyles[0]);
			GUI.color = normal;

			string[] storys = {"", "\"Was that just a dream?\"", "\"If not, what was all that?\"", "...and so it ends.", "Good bye!"};
			string[] storytditt = {"", "You awaken in the ocean again...", "It's Dark but you see a passing fishing trawler and wave your hands...",
				"You are discovered and rescued by the fishermen...", "Thank you for playing my game!"};


			if(powered) {
				// Top line in customStyles[1] and lower line in label, each shifted sideways by
				// side (the top line by twice as much).
				GUI.Label(new Rect((Screen.width*0.5f - 350)+ (int)(side*2.0f), 
					Screen.height*0.8f - 175.0f, 300, 150), storytditt[abc], myGUISkin.customStyles[1]); 
				GUI.Label(new Rect((Screen.width*0.5f - 300) + (int) (side), 
					Screen.height*0.8f - 25.0f, 600, 150), storys[abc], myGUISkin.label);
				
				side += 0.0f * Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// t goes from 0 to 1 at 1/time per second, e.g. time 4 at 0.02 s per frame takes 200 frames.
	/// The loop stops just short of 1, so a fade-out is snapped to exactly 0, while a fade-in ends
	/// slightly below endLevel.
	/// </summary>
	IEnumerator FadeTexture(float startLevel, float endLevel, float time) {
	    float speed = 1.0f/time;
	    for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speed) {
	       	float a = Mathf.Lerp(startLevel, endLevel, t);
			alphaValue = a;
	       	yield return 0;
	    }
	    if(endLevel < 0.5f) {
	    	alphaValue = 0.0f;
		}
	}
	
	IEnumerator FadeLabel(float startLevel, float endLevel, float time, GUIStyle style) {
	    // The colour is read once, so only its alpha changes during the fade.
	    Color fadeColor = (style).normal.textColor;
	    float speed = 1.0f/time;

	    for (float t = 0.0f; t < 1.0; t += Time.deltaTime * speed) {
	       	float a = Mathf.Lerp(startLevel, endLevel, t);
	       	fadeColor.a = a;
	    	style.normal.textColor = fadeColor;
       		yield return 0;
	    }
	    if(endLevel < 0.5f) {
	    	fadeColor.a = 0.0f;
	    	style.normal.textColor = fadeColor;
		}
	}
	
	public void doAction(GameObject gameobj) {
			// Untagging blocks a second press; the object sinks 0.1 units, plays its own sound and
			// its first child's, then enables the AlienAnimation on "Boat2".
			tag = "Untagged";
			Vector3 pos = transform.position;
			pos.y = pos.y - 0.1f;
			transform.GetChild(0).audio.Play();
			transform.position = pos;
			bool1 = true;
			audio.Play();
			GameObject.Find("Boat2").GetComponent<AlienAnimation>().enabled = true;
	}
	
	/// <summary>
	/// 100 steps of 0.01, one every 0.02 s, take about 2 s. For a ramp from 0 to 8, the last steps
	/// give about 7.92 and above, which passes the Controller's 7.9 test.
	/// </summary>
	IEnumerator Generator(float startlevel, float endlevel) {
	    Light[] lights = GetComponentsInChildren<Light>();
	    float speedG = 0.01f;
	    for (float t = 0.0f; t < 1.0f; t += speedG) {
	       	size = Mathf.Lerp(startlevel, endlevel, t);
	       	foreach( Light light in lights) {
	    		light.intensity = t;
	       	}
       		yield return new WaitForSeconds(0.02f);
	    }
	}
	
	public void UpdateGenerator() {
		// Returns at once while the requested and current states agree, so calling this every
		// frame costs little.
		if(bool1 == powered) return;
		if(bool1) {
			powered = true;
			audio.pitch = 1.0f;
			// Starts the clip at the share of its length matching size/8, e.g. size 4 starts
			// halfway; pitch -1 below plays it backwards for powering down.
			audio.time = (audio.clip.length * (size/8.0f));
			audio.Play();
			Light[] lights = GetComponentsInChildren<Light>();
			// The first child light stands for the on/off state, so at least one Light child is
			// required; the linked objects are only changed when that state actually flips.
			if(lights[0].enabled == false) {
				foreach(GameObject gameobj in extraobjects) {
					switch (gameobj.name) {
						case "Shield":
							gameobj.GetComponent<AlienAnimation>().StopAllCoroutines();
							gameobj.GetComponent<AlienAnimation>().
								StartCoroutine(gameobj.GetComponent<AlienAnimation>().
									Generator(gameobj.GetComponent<AlienAnimation>().size, 75.0f+Random.value*50));
							break;
						case "GulPart":
							gameobj.GetComponent<AlienAnimation>().StopAllCoroutines();
							gameobj.GetComponent<AlienAnimation>().
								StartCoroutine(gameobj.GetComponent<AlienAnimation>().
									Generator(gameobj.GetComponent<AlienAnimation>().size, 100.0f));
							break;
						case "AlienWave":
							gameobj.GetComponent<AlienPuzzle>().enabled = true;
							break;
						default:
							break;
					}
				}
				// Stopping coroutines first keeps a still-running ramp in the other direction from
				// fighting the new one.
				StopAllCoroutines();
				StartCoroutine(Generator(size, 8.0f));
				foreach(Light l in lights) {
					l.enabled = true;
				}
			}
		}
		else {
			powered = false;
			audio.pitch = -1.0f;
			audio.time = (audio.clip.length * (size/8.0f));
			audio.Play();
			Light[] lights = GetComponentsInChildren<Light>();
			if(lights[0].enabled == true) {
				foreach(GameObject gameobj in extraobjects) {
					switch (gameobj.name) {
						case "Shield":
							gameobj.GetComponent<AlienAnimation>().StopAllCoroutines();
							gameobj.GetComponent<AlienAnimation>().StartCoroutine(gameobj.GetComponent<AlienAnimation>().Generator(gameobj.GetComponent<AlienAnimation>().size, 0.0f));
							break;
						case "GulPart":
							gameobj.GetComponent<AlienAnimation>().StopAllCoroutines();
							gameobj.GetComponent<AlienAnimation>().StartCoroutine(gameobj.GetComponent<AlienAnimation>().Generator(gameobj.GetComponent<AlienAnimation>().size, 0.0f));
							break;
						case "AlienWave":
							gameobj.GetComponent<AlienPuzzle>().enabled = false;
							break;
						default:
							break;
					}
				}
				StopAllCoroutines();
				StartCoroutine(Generator(size, 0.0f));
				foreach(Light l in lights) {
					l.enabled = false;
				}
			}
		}
	}
}
