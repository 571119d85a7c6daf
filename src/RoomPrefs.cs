using UnityEngine;

/// <summary>
/// A room's water is tracked as a height, waterlevel, between 0.3 (dry) and y-0.3 (full). The
/// usable floor area is (x-0.6)*(z-0.6).
/// </summary>
public class RoomPrefs : MonoBehaviour {

	// GÆÐIN MIÐAST VIÐ /1 einingar á stærð sjá þá vatnsLINE á 1 hæð (var *10 en er /10 núna 0.1)
	// RENNUR MAXIMUM 0.0(01)1/s á 1 (hæð * breidd) breidd x hæð
	public float waterlevel;// vatnshæð
	public float x;	// breidd ! mínus 0.2 !
	public float y; // hæð ! plus 0.1 og mínus 0.2 !
	public float z; // lengd ! mínus 0.2 !
	
	public bool isSub;
	
	private GameObject water;
	private float[] values; // Geyma niðurstöður ljósanna !
	private bool playerInside;
	public bool poweredLight; // bool fyrir það hvort ljósin séu kveikt eða ekki.
	private Light[] lights;

	// Use this for initialization
	void Awake () {
		lights = transform.Find("Light").GetComponentsInChildren<Light>();
		// Without a BoxCollider, x, y and z keep their inspector values.
		if(GetComponent<BoxCollider>() != null){ // Ekki geyma upplýsingar um lítil hólf(pressure)
			x = GetComponent<BoxCollider>().size.x;
			y = GetComponent<BoxCollider>().size.y;
			z = GetComponent<BoxCollider>().size.z;
		}
		water = transform.Find("Water").gameObject;
		
		// Each light's inspector intensity is saved as its full brightness and then set to 0, so
		// lights start dark and fade in.
		values = new float[lights.Length];
		for(int i = 0; i < lights.Length;i++){
			values[i] = lights[i].intensity;
			lights[i].intensity = 0;
		}
	}
	void Start () {
		// The water mesh covers the room's width and length. Its height is set to waterlevel every
		// Update.
		water.transform.localScale = new Vector3(x,0.3f,z);
		// 0.3 is the lowest level, meaning an empty room.
		if(waterlevel < 0.3f){ // Heights
			waterlevel = 0.3f;	
		}
		if(water == null){
			if(water.GetComponent<MeshRenderer>().materials[1] == null){
				print("error!");
			}
			Debug.Log(name + " has no water object");
		}
	}
	
	/* Haft í huga að vatnshæð er 0.3 lægst og y - 0.3 hæst. */
	void Update () {
		for(int i = 0; i < lights.Length; i++){
			if(playerInside && poweredLight){ // Þegar player röltir inní rýmið og það er orka á því !
				lights[i].enabled = true;
				// Brightness changes by half the full value per second, so a full fade takes 2
				// seconds. It stops one step short rather than going past full.
				if(lights[i].intensity + Time.deltaTime*values[i]*0.5f < values[i]) // Stilla hraða á kveikju ljósa.
					lights[i].intensity += Time.deltaTime*values[i]*0.5f;
			}else{
				if(lights[i].intensity > Time.deltaTime*values[i]*0.5f)
					lights[i].intensity -= Time.deltaTime*values[i]*0.5f;
				else
					lights[i].enabled = false;
			}
			
			
			// Every light writes the same two materials, so the colours come from the last light's
			// intensity. With no lights they are left as they are.
			Color water1 = water.GetComponent<MeshRenderer>().materials[0].GetColor("_horizonColor"); // Þarf vatnslitinn til að gera hann dekkri þegar birtan er minni.
			Color water2 = water.GetComponent<MeshRenderer>().materials[1].GetColor("_horizonColor");
			// Intensity is clamped to 0..2. At 0 the alphas are 0 and about 0.56; at 2 they are
			// about 0.39 and 0.
			water1.a = Mathf.Clamp(lights[i].intensity,0,2)/5.11f; // vatnslitirnir með 0 birtu eru reiknaðir hér.
			water2.a = Mathf.Clamp(2-lights[i].intensity,0,2)/3.55f;
			water.GetComponent<MeshRenderer>().materials[0].SetColor("_horizonColor",water1);
			water.GetComponent<MeshRenderer>().materials[1].SetColor("_horizonColor",water2);
		}
		//Vatnið 
		if(water != null){
			water.transform.localScale = new Vector3(water.transform.localScale.x,waterlevel,water.transform.localScale.z);
			if(waterlevel <= 0.3f){ 
				// The mesh is centred at half its height, 0.01 lower, so it stands on the floor.
				water.transform.localPosition = new Vector3(0,waterlevel*0.5f-0.01f,0);
			}else{
				water.transform.localPosition = new Vector3(0,waterlevel*0.5f-0.01f,0);
			}
		}
	}
	/*Skilar vatnsdýpi innan hólfsins að tilteknni staðsetningu !!*/
	public float getWaterlevel(float height){
		// The water surface in world space is position.y + waterlevel - 0.3. This returns how far
		// it lies above height, or 0 if below. Example: position.y 2, waterlevel 1.3, height 2.5
		// gives 0.5.
		if((waterlevel+transform.position.y-0.3f) < height)
			return 0;
		return (waterlevel+transform.position.y-0.3f)-height;
	}
	
	// Fyllir í æmti :D
	public void Fill(float increase){
		// Volume is turned into a rise by dividing by the floor area. Example: x 4.6, z 3.6 gives
		// area 12, so Fill(6) raises the level by 0.5. The level is capped at y-0.3.
		if(waterlevel + increase/((x-0.6f)*(z-0.6f)) > y-0.3f){
			waterlevel = y-0.3f;
		}else{
			waterlevel += increase/((x-0.6f)*(z-0.6f));
		}
	}
	// Tæmir úr æmti :D
	public void Empty(float decrease){
		// This is the reverse of Fill, and the level never goes below 0.3.
		if(waterlevel - decrease/((x-0.6f)*(z-0.6f)) < 0.3f){
			waterlevel = 0.3f;
		}else{
			waterlevel -= decrease/((x-0.6f)*(z-0.6f));
		}
	}
	public float getWaterVolume(){ // náttúrulega ekki rétt þar sem hólfið getur verið lægra við endann á hólfinu heldur en hinu megin..
		return (waterlevel-0.3f)*(x-0.6f)*(z-0.6f); 
	}
	public float getAirVolume(){ // náttúrulega ekki rétt þar sem hólfið getur verið lægra við endann á hólfinu heldur en hinu megin..
		return (y-0.3f-waterlevel)*(x-0.6f)*(z-0.6f);
	}
	

	public void OnTriggerEnter (Collider other){ 					// skiptir máli hvort þú sért í vatni eða ekki fyrir DepthMeterinn og fleira!!! -----
		if(other.tag.Equals("Player")){
			playerInside = true;
			// The player is given this room's water object. Exit passes the same object, so the
			// player can tell which room it left.
			other.transform.gameObject.GetComponent<CharacterScript>().putWaterRoom(water,isSub); // vatn herbergisins er sent í characterScriptið á player!!
			if(transform.name.Equals("noFog")){
				RenderSettings.fog = false;
			}
			if(transform.name.Equals("Fog")){
				RenderSettings.fog = true;
			}
			if(transform.name.Equals("AilenMiddle")){
				GameObject.Find("AreaBase3/AlienBase/Room.2").GetComponent<MeshRenderer>().material = GameObject.Find("AreaBase3/AlienBase/Room.2").GetComponent<MeshRenderer>().materials[1];
			}
			if(transform.name.Equals("AilenBottom")){
				GameObject.Find("AreaBase3/AlienBase/Room.2").GetComponent<MeshRenderer>().material = GameObject.Find("AreaBase3/AlienBase/Room.2").GetComponent<MeshRenderer>().materials[1];
			}
			
		}else if(other.tag.Equals("Dynamic") && other.transform.gameObject.GetComponent<Buoyancy>() != null){
			other.transform.gameObject.GetComponent<Buoyancy>().putWaterRoom(water,isSub);
		}
		
	}
	
	public void OnTriggerExit (Collider other){
		if(other.tag.Equals("Player")){
			playerInside = false;
			other.GetComponent<CharacterScript>().removeWaterRoom(water,isSub);
			if(transform.name.Equals("AilenBottom") || transform.name.Equals("AilenMiddle")){
				string parentName = other.transform.GetComponent<CharacterScript>().getWater().transform.parent.name;
				// The water object is a child of its room, so its parent's name is the room the
				// player is now in. The material is only reset when the player has left both Ailen
				// rooms.
				if(!parentName.Equals("AilenMiddle") && !parentName.Equals("AilenBottom")){
					GameObject.Find("AreaBase3/AlienBase/Room.2").GetComponent<MeshRenderer>().material = transform.Find("mat2").GetComponent<MeshRenderer>().material;
				}
			}
		}else if(other.tag.Equals("Dynamic") && other.transform.gameObject.GetComponent<Buoyancy>() != null){
			other.transform.gameObject.GetComponent<Buoyancy>().removeWaterRoom(water,isSub);
		}
	}
	
}
