/*
 * Drives a door controller's screen and beep from the door's Tranferer. Each frame the screen
 * shows OnMaterial or OffMaterial according to Powered. toggle asks the PowerGroup's PowerControl
 * to reSupply this door, then beeps yes or no according to the Powered state that results.
 */
using UnityEngine;

public class DoorUpdate : MonoBehaviour {
	public GameObject Door;
	Tranferer DoorPrefs;
	public GameObject PowerGroup;

	public Material OnMaterial;
	public Material OffMaterial;
	public Material noPowerMaterial;

	public AudioClip BeepYes;
	public AudioClip BeepNo;
	MeshRenderer conScreen;

	// Use this for initialization
	void Awake () {
		conScreen = transform.Find("Controller").Find("Plane").GetComponent<MeshRenderer>();
	}

	void Start () {
		DoorPrefs = Door.GetComponent<Tranferer>();
	}
	
	// Update is called once per frame
	void Update () {
			if(DoorPrefs.Powered){
				conScreen.material = OnMaterial;
			}else{
				conScreen.material = OffMaterial;
			}
	}

	public void toggle(bool[] passwords){
		PowerGroup.GetComponent<PowerControl>().reSupply(DoorPrefs);		
		if(DoorPrefs.Powered){
			audio.clip = BeepYes;
		}else{
			audio.clip = BeepNo;
		}
		// Random.value lies in 0 to 1, so the pitch varies between 0.875 and 1.125.
		audio.pitch = 1f + (Random.value-0.5f)*0.25f;
		audio.Play();
	}
}
