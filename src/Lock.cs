/*
 * Locks and unlocks a door's Tranferer by password or rising water. Update forces the lock on
 * while the lock is waterlocked and the high-water value exceeds 0.3, and it colours the screen by
 * power and lock state. Check(bool[]) chooses the outcome and the NoteText message, and
 * Check(bool) applies that outcome to the door, its Switch and a beep.
 */
using UnityEngine;

public class Lock : MonoBehaviour {
	public GameObject Door;
	public Material OffMat;
	Tranferer DoorPref;
	bool locked;
	public bool waterlocked;
	public int PasswordNumber; 
	public Material OnMat;
	public Material noPowerMat;
	MeshRenderer Plane2;

	public AudioClip BeepUp;
	public AudioClip BeepDown;

	// Use this for initialization
	void Start () {
		DoorPref = Door.GetComponent<Tranferer>();
		Plane2 = transform.Find("Controller/Plane").GetComponent<MeshRenderer>();

	}
	
	// Update is called once per frame
	void Update () {
		if(waterlocked && DoorPref.getHighWater() > 0.3f){
			locked = true;
			DoorPref.setLocked(true);
		}

		if(!DoorPref.Powered){
			Plane2.material = noPowerMat;
		}else if(DoorPref.Locked){
			Plane2.material = OffMat;
		}else{
			Plane2.material = OnMat;
		}
	}

	public void Check(bool[] passwords){
		if(DoorPref.Powered){
			// A negative PasswordNumber becomes slot 0 and marks that slot in the caller's array
			// as entered, so without high water the door opens.
			if(PasswordNumber < 0){
				PasswordNumber = 0;
				passwords[0] = true;
			}
			if(DoorPref.getHighWater() > 0.3f  && waterlocked){
				GetComponent<NoteText>().UpdateText(2);
				Check(true);
			}else if(passwords[PasswordNumber]){
				GetComponent<NoteText>().UpdateText(1);
				Check(false);
			}else{
				GetComponent<NoteText>().UpdateText(0);
				Check(true);
			}
		}
	}

	public void Check(bool locking){
		locked = locking;
		DoorPref.setLocked(locked);
		if(Door.GetComponentInChildren<Switch>() != null){
			Door.GetComponentInChildren<Switch>().State = locked;
			Door.GetComponentInChildren<Switch>().toggle();
		}
		if(!locked){
			audio.clip = BeepUp;
		}else{
			audio.clip = BeepDown;
		}
		audio.pitch = 1f + (Random.value-0.5f)*0.25f;
		audio.Play();
	}
}
