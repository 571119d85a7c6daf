using UnityEngine;

public class Switch : MonoBehaviour {
	public enum ObjectState {
		lamp,
		door,
		Empty
		
	};

	public ObjectState objectState;// 0 lamp 1 door
	public GameObject controlled; // Ljósin sem á að kveikja á
	
	private Light[] lights;
	private float[] values; // Geyma niðurstöður ljósanna !
	public Material OnMaterial; // Materialið fyrir ON
	public Material OffMaterial;// Materialið fyrir OFF
	public Material noPowerMaterial; // Materialið fyrir Power off !

	private MeshRenderer conScreen; // Skjár control máttastöðvar sem kveikt og/eða slökkt er á ljósum
	
	public AudioClip BeepUp; // Kveikt á ljósum
	public AudioClip BeepDown; // Slökkt á ljósum
	public AudioClip Beep1; // Powered var breytt
	
	public bool Powered;
	public bool State; // State = On or Off ^
	
	void Start () {
		localUpdate();
	}
	
	void Awake(){
		// Needs a child path "Controller/Plane" for the status screen.
		conScreen = transform.Find("Controller").Find("Plane").GetComponent<MeshRenderer>();
		if(objectState == ObjectState.lamp){
			// The lights start at 0 and fade towards their saved intensities. Awake runs before
			// Start, so localUpdate sees these values.
			lights = controlled.GetComponentsInChildren<Light>(); // náði í öll ljós inní ljósagaflinum !
			values = new float[lights.Length];
			for(int i = 0; i < lights.Length;i++){
				values[i] = lights[i].intensity;
				lights[i].intensity = 0;
			}			
		}else if(objectState == ObjectState.door){
			// For doors the Tranferer must be on the parent. Any controlled set in the inspector
			// is replaced.
			controlled = transform.parent.gameObject; // controlið sem hurðirnar eru að fara að þurfa !
		}
	}
	

	void Update () {
		// Power is polled from the door each frame, so the screen and beep follow changes made
		// elsewhere.
		if(objectState == ObjectState.door && Powered != controlled.GetComponent<Tranferer>().Powered){ // Ýtarlegasta uppfærslan fyrir hurðirnar en ekki controlin
			setPower(controlled.GetComponent<Tranferer>().Powered);
		}
		if(objectState == ObjectState.lamp){
			for(int i = 0; i < lights.Length; i++){
				if(State){
					lights[i].enabled = true;
					if(lights[i].intensity + Time.deltaTime*values[i]*0.5f < values[i]) // Stilla hraða á kveikju ljósa.
						lights[i].intensity += Time.deltaTime*values[i]*0.5f;
				}else{
					if(lights[i].intensity > Time.deltaTime*values[i]*0.5f)
						lights[i].intensity -= Time.deltaTime*values[i]*0.5f;
					else
						lights[i].enabled = false;
				}
			}
		}
	}
// Til að uppfæra það ef eitthvað breytist annarstaðar en í þessu control !
	void localUpdate(){ // Uppfærir controlið!
		if(Powered){
			if(State){
				conScreen.material = OnMaterial; 
			}else{
				conScreen.material = OffMaterial;
			}
		}else{
			conScreen.material = noPowerMaterial;
		}
		// For doors, Broken and Locked take priority over the screen choice above. The door is
		// only moved when powered and not locked.
		if(objectState == ObjectState.door){
			if(transform.parent.GetComponent<Tranferer>().Broken){
				conScreen.material = noPowerMaterial;
			}else if(Powered){
				if(transform.parent.GetComponent<Tranferer>().Locked){ 
					conScreen.material = OffMaterial;
				}else{
					transform.parent.GetComponent<Tranferer>().setDoor(State);
				}
			}
		}
	}
	
	private void toggle2(){ // Til að loka hurð eins hratt og opnun hennar.
		if(State)
			toggle();
	}
	
	public void toggle(){ // Kveikir eða slekkur á controlinu
		// A broken door can still be closed by a switch but not opened.
		if(objectState == ObjectState.door && !State && transform.parent.GetComponent<Tranferer>().Broken)
			return;
		if(Powered){
			State = !State;			// Breyta stöðunni á öllum köllunum á þetta control !
			// All Switch components under the same parent share one State, so every panel for the
			// same door or lamp shows the same.
			Switch[] switches = transform.parent.GetComponentsInChildren<Switch>();
			for(int i = transform.parent.GetComponentsInChildren<Switch>().Length, k = 0;k < i; k++){
				switches[k].State = State;
				switches[k].CancelInvoke("toggle2"); // A toggle drops any close still pending.
				switches[k].localUpdate();	// Breyta og uppfæra allt í öllum Controlum! sem innihaldast í PARENTinu þeirra allra !!!
			}
			
			if(State)
				audio.clip = BeepUp;
			else
				audio.clip = BeepDown;
			
	
			// The pitch varies randomly by up to ±0.125 around 1.
			audio.pitch = 1 + (Random.value-0.5f)*0.25f; // Slumpað hljóð fyrir hvern rofa.
			audio.Play();
			
			if(objectState == ObjectState.door && State){ // Tími þangað til hurðinni er lokað aftur.
				// Invoke counts scaled time, so the door closes 5 game seconds after opening.
				// toggle2 does nothing if it was already closed.
				Invoke("toggle2",5);
			}
		}
	}
	public void setPower(bool state){ // Kveikir og slekkur á því að ráða yfir objectinu!
		// Beeps only when the power state actually changes. The screen is always refreshed.
		if(Powered != state){
			audio.clip = Beep1;
			audio.pitch = 1 + (Random.value-0.5f)*0.25f;
			audio.Play();
		}
		Powered = state;
		localUpdate();
	}
}
