using UnityEngine;

public class Pressurizer : MonoBehaviour {

	public GameObject Room1;		// Önnur hlið tengingarRoomini
	public GameObject sourceRoom;	// þar sem loftþrýstingurinn kemur frá!
	public int Size;				// Stærð rörsins
	public int powerGroup;			
	public float factor;			// Hve hratt kemur loftið í gegn, á við Time.timeScale líka
	public bool Powered;			// Hvort hann er með orku
	public GameObject Handle;		// Stýrið sem hægt er að opna dyrnar með.
	public bool broken;				// hvort hann er bilaður.
	public bool Open;				// Hvort handle er opinn.
	
	private RoomPrefs RoomPrefs1;	// Scriptið þar sem upplýsingar hólfsins eru geymdar (vatnshæð, hvort kveikt sé á ljósum.)
	private ParticleSystem airy;

	public float StoredPressure;	// þrýstingurinn sem geymdur er
	public float MaxPressure;		// Hámarks þrýstingur sem err hægt að geyma
	
	/// <summary>
	/// Looks up the child named "Handle", replacing whatever was assigned to Handle in the
	/// inspector.
	/// </summary>
	void Start () {
		airy = GetComponentInChildren<ParticleSystem>();
		Handle = transform.Find("Handle").gameObject;
		RoomPrefs1 = Room1.GetComponent<RoomPrefs>();
		
		
	}
	
	void Update () {
		// The hiss is slowed and sped up with game time, at 0.8 of the clip's normal pitch.
		audio.pitch = Time.timeScale*0.8f;
	}

	void FixedUpdate () {
		if(Powered && !broken && Open){				// Ef hann er með orku, ekki bilaður og handleið opið
			if(!audio.isPlaying){						// gefa frá sér sound
				audio.Play();
				airy.Play();
			}else if(audio.time > 1.9f){				// og halda áfram að spila það svo að það sé ekki alltaf kveikt og slökkt
				audio.time = 0.2f;
				
			}else if(audio.time < 0.2f){
				audio.time = 0.2f;
			}
			// Size*factor is the amount removed each fixed step. Empty divides it by the room's
			// floor area, so larger rooms drain more slowly.
			RoomPrefs1.Empty(Use(Size*factor));	// Tæma vatnið í hólfinu, og sækja fylla á storagePressure !
		}else if(audio.isPlaying){ // Stoppa hljóðið
			audio.Stop();
			airy.Stop();
			
		}
		
		
		//Snua handle
		if(!Open){			// Lokað
			if(Handle.transform.localRotation.eulerAngles.x <= 88){
				Handle.transform.Rotate(2,0,0);
			}
		}else{				// Opið
			if(Handle.transform.localRotation.eulerAngles.x >= 2){
				Handle.transform.Rotate(-2,0,0);
			}
		}
	}
		
	
	/// <summary>
	/// Takes the full request out of StoredPressure and returns it when StoredPressure covers it.
	/// Otherwise it sets StoredPressure to 0 and returns 0.
	/// </summary>
	public float Use(float Value){	// Fall fyrir Takki outta storagePressure
		if(StoredPressure >= Value){
			StoredPressure -= Value;
			return Value;
		}else{
			StoredPressure = 0;
			return StoredPressure;
		}
	}
	
	public void OpenValve(){
		Open = !Open; // Loka eða opna handle valve
	}
	
}
