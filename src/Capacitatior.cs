/*
 * Tracks a fuse slot: it shows a working or burned fuse model as a child and tells a power station
 * whether the slot holds a usable fuse.
 */
using UnityEngine;

public class Capacitatior : MonoBehaviour {

	public GameObject fuse;
	public GameObject fuseOff;
	public GameObject source;
	public GameObject Powersource;
	public bool placed = false;
	public bool burned = false;

	// Use this for initialization
	void Start () {
		if(placed){
			if(burned){
				GameObject temp = (GameObject)Instantiate(fuseOff);
				temp.transform.position = transform.position;
				temp.transform.parent = transform;
			}
			else{
				GameObject temp = (GameObject)Instantiate(fuse);
				temp.transform.position = transform.position;
				temp.transform.parent = transform;
			}
		}
		if(source!=null){
			source.GetComponent<PowerStation>().broken = !Useable();
		}
	}

	public void place(){

		placed = !placed;
		if(placed){
			if(burned){
				GameObject temp = (GameObject)Instantiate(fuseOff);
				temp.transform.position = transform.position;
				temp.transform.parent = transform;
			}
			else{
				GameObject temp = (GameObject)Instantiate(fuse);
				temp.transform.position = transform.position;
				temp.transform.parent = transform;
			}
		}
		else{
				// Removes the first child, which is expected to be the fuse spawned when the fuse
				// was placed.
				Destroy(transform.GetChild(0).gameObject);
		}
		// Only an unburned fuse updates the station and the power control; burned is then cleared,
		// so later toggles treat the fuse as working.
		if(source!=null&&!burned){
			source.GetComponent<PowerStation>().broken = !Useable();
			Powersource.GetComponent<PowerControl>().setPowered(source,"PowerStation");
		}
		burned = false;
	
	}

	public bool Useable(){
		if(placed && !burned){
			return true;
		}
		return false;
	}

}
