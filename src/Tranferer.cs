using UnityEngine;

public class Tranferer : MonoBehaviour {
	public enum DoorType {
		Sliding,
		RiseFall,
		Empty
		
	};


	public DoorType doorType; // Type of door //O- Sliding 1- Rise and fall 2 - Empty/Nonexistant
	
	private GameObject DoorRight; // Hægri hurðin
	private GameObject DoorLeft; // Vinstri hurðin
	private float DoorRightX;
	private float DoorLeftX;
	

	
	public GameObject Room1; // Room sem hurðin er inní.
	public GameObject Room2; // Vatn og fleira herbergja á milli.
	
	private RoomPrefs RoomPrefs1;
	private RoomPrefs RoomPrefs2;
		
	
	public int powerGroup; // the power group that controls it !
	public int Height; // the height of the door
	public int Leght; // the length to the right and left !
	public int Open; // Prósentan sem hurðin er opin
	public bool isOpen; // Hvort hurðin er open == 100 eða lokuð == 0
	public bool Awake;	// Bool fyrir það hvort að hlreyfingin á að vakna eða ekki !
	public bool Locked; // lokaðar hurðir haldast lokaðar þangað til eitthvað ákveðið gerist 
	public bool Powered; // hvort að hurðin eða óhreyfanlegur veggur hafi orku.
	public bool Broken;
	
	
	public AudioClip DoorClose; // AUDIO þega hurðin er að lokast
	public AudioClip DoorOpen; // Þega hurðin er að opnast !
	
	private float DoorEndge; // Hvar neðsti { [ er staðsettur á þægilegum stað til að geta kasrað yfir í hinn

	void Start () {
		// DoorEndge is the bottom of the door opening. Water depths are measured from here.
		// Example: position.y 5, Height 4 gives 2.8.
		DoorEndge = transform.position.y-Height*0.5f-0.2f; // 0,2 er sú flöt sem er auka undir neðsta boxinu { [ 
		if(doorType == DoorType.Sliding){
			DoorRight = transform.GetChild(0).Find("RDoor").gameObject;
			DoorLeft = transform.GetChild(0).Find("LDoor").gameObject;
			DoorRightX = DoorRight.transform.localPosition.x;
			DoorLeftX = DoorLeft.transform.localPosition.x;
		}else if (doorType == DoorType.RiseFall){
			DoorRight = transform.GetChild(0).Find("RDoor").gameObject;
			DoorLeft = transform.GetChild(0).Find("LDoor").gameObject;
		}
		
		// DoorUpdate does not use the rooms, so it can run before they are looked up.
		DoorUpdate(); // Uppfæra alla hurðina fyrir ástandið á milli objectanna !
		
		RoomPrefs1 = Room1.GetComponent<RoomPrefs>();
		RoomPrefs2 = Room2.GetComponent<RoomPrefs>();
	}
	
	void Update () {
		if(doorType != DoorType.Empty)
			audio.pitch = Time.timeScale; // hraðinn þarf að haldast í hendur við tímann
	}
	
	void FixedUpdate () {
		// Hreyfing hurðar á milli opnar og lokar.
		if(doorType != DoorType.Empty){
			if(Awake && Powered){
				if(!audio.isPlaying){
					if(isOpen){
						// Starts the clip at the point matching the door's current position, so a
						// door that stops partway resumes its sound from there.
						audio.time = Open*0.01f*audio.clip.length;
					}else {
						audio.time = (100-Open)*0.01f*audio.clip.length;
					}
					audio.Play();
				}
				if(isOpen && Open < 100){ // Ef hurðin er að opnast
					// Open moves 2 per fixed step, so a full open or close takes 50 steps. Only
					// exactly 0 or 100 puts the door back to sleep.
					Open += 2;
					DoorUpdate();
				}else if(!isOpen && Open > 0){ // Ef hurðin er að lokast !
					Open -= 2;
					DoorUpdate(); // Snúa door
				}
				if(Open == 0 || Open == 100){ // Ekki sitja svefnlaus !!!
					Awake = false;
				}
			}else{
				if(audio.isPlaying && Open != 0 && Open != 100){
					audio.Stop();
				}
				// An unpowered door stops partway and goes silent. setPowered wakes it again.
				Awake = false; // Ef að hurðin er að sofa þá stoppa hljóðið !
			}
		}
		
		// flutningurinn á milli hólfa. Hámarksvatnsflutninguring á milli 2 hólfanna. og ef hurðin er opin
		if(Open > 0){
			bool dest = false; // False fyrir vinstri true fyrir hægri !
			// The depths are compared at the door bottom. Positive means Room1 is higher, so water
			// flows from Room1 to Room2.
			float difference = RoomPrefs1.getWaterlevel(DoorEndge) - RoomPrefs2.getWaterlevel(DoorEndge); // hvort á að transfera og þá til hvorrar handar !
			if(difference < 0){ // tekið úr 2 til að fylla í 1
				dest = true;
				difference = -difference;
			}
			// The flow grows with the depth difference, how far the door is open and its width. It
			// is capped at the opening's size. Example: difference 1.5, Open 50, Leght 2 gives
			// 1.5. With Height 4 the cap is 4, and real becomes 3.
			float decreaser = difference*Open*0.01f * Leght; // því meira ef það er mikið á milli heldur en lítið á milli og max Open á milli
			if(decreaser > Height*Open*0.01f * Leght){ // Hámark
				decreaser = Height*Open*0.01f * Leght; // eins og volume á kassa
			}
			float real = decreaser*2; // til að láta hraðann verða meiri
			if(dest){
				// The receiving room cannot take more than its air volume. The giving room is only
				// limited by Empty's floor of 0.3.
				if(real > RoomPrefs1.getAirVolume()){ // Ekki láta fluttningin fara yfir hámark fyrirstöðuvegar
					real = RoomPrefs1.getAirVolume();
				}
				RoomPrefs1.Fill(real); // Fylla í herbergi
				RoomPrefs2.Empty(real); // Tæma herbergi sem tilheyra saman.
			}else{
				if(real > RoomPrefs2.getAirVolume()){
					real = RoomPrefs2.getAirVolume();
				}
				RoomPrefs1.Empty(real);
				RoomPrefs2.Fill(real);
			}
		}
	}
	
	private void DoorUpdate(){ // Uppfærir staðsetningar dyravængja í mismunandi hurðategundum !
		if(doorType == DoorType.Sliding){ // Til að færa til hurðarnar ef að þær er opnaðar.
			// At Open 100 each wing has moved Leght away from its start position, in opposite
			// directions.
			DoorRight.transform.localPosition = new Vector3(-Open*0.01f*Leght + DoorRightX,0,0);
			DoorLeft.transform.localPosition = new Vector3(Open*0.01f*Leght + DoorLeftX,0,0);
		}else if (doorType == DoorType.RiseFall){
			
			Transform location = DoorRight.transform;
			// The top segment sits at 3 when closed and 5 when open. Each of the three chained
			// children sits -2 below its parent when closed and 0 when open, so the segments stack
			// up as the door opens. Each side needs at least three nested first children.
			location.localPosition = new Vector3(location.localPosition.x,Open*0.01f * 2 + 3,location.localPosition.z); // 2 er fjarlægðin milli hvers parts !
			for(int i = 0; i < 3; i++){
				location = location.GetChild(0);
				location.localPosition = new Vector3(location.localPosition.x,Open*0.01f * 2-2,location.localPosition.z);// -2 er fjarlægðin milli hvers hluta niður á við
			}
			location = DoorLeft.transform;
			location.localPosition = new Vector3(location.localPosition.x,Open*0.01f * 2 + 3,location.localPosition.z);
			for(int i = 0; i < 3; i++){
				location = location.GetChild(0);
				location.localPosition = new Vector3(location.localPosition.x,Open*0.01f * 2-2,location.localPosition.z);
			}
		}
	}
	
	public void setLocked(bool state){ // Læsa ef player hlýr í króknum
		Locked = state;
		// Locking also closes the door, and unlocking opens it.
		setDoor(!Locked); // Ef hurðin er læst þá seturhurðin false á að opna hana ekki !
	}
	
	public void OnTriggerEnter (Collider other){ // Þegar einhver hlutur nálgist hurðina
		if(other.tag.Equals("Player") && !Locked){ // Ef þetta er player og hurðin er ekki læst !
			setDoor(true); // Kalla í opnunarfallið
		}
	}
	
	public void OnTriggerExit (Collider other){ // Þegar einhver hlutur fer frá hurðinni
		if(other.tag.Equals("Player")){ // Ef þetta er player
			setDoor(false); // Kalla í lokunarfallið
		}
	}
	
	public void Stop(){
		Powered = false;
		Awake = false;
	}
	public void setDoor(bool state){ // opna eða loka hurðinni
		// The target and clip are stored even without power, so the door heads there once power
		// returns.
		isOpen = state;
		if(state)
			audio.clip = DoorOpen;
		else
			audio.clip = DoorClose;
		if(Powered){
			Awake = true; // vekja hurðina !!EF hún er með orku !!
		}
	}
	public void setDoor(){
		setDoor(!isOpen);
	}
	
	public void setPowered(){
		setPowered(!Powered);
	}
	
	public void setPowered(bool state){
		// A broken door ignores power changes.
		if(!Broken){
			Powered = state;
			Awake = true;
		}
	}
	
	public float getHighWater(){
		return Mathf.Max(RoomPrefs1.getWaterlevel(DoorEndge), RoomPrefs2.getWaterlevel(DoorEndge));
	}
	
}
