/*
 * Each physics step pours water into Room1. The amount is Height minus the room's water level,
 * times Leght, capped at Height times Leght, then doubled and capped again by the room's free air
 * volume.
 */
using UnityEngine;

public class Filler : MonoBehaviour {
	public GameObject Room1;
	public float Height;
	public float Leght;
	RoomPrefs RoomPrefs1;
	public float Offset;

	// Use this for initialization
	void Start () {
		Offset = (transform.position.y - Height/2f);
		RoomPrefs1 = Room1.GetComponent<RoomPrefs>();
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		float h = Height - RoomPrefs1.getWaterlevel(Offset-0.3f);
		float V = h  * Leght;
		
		if(V > Height*Leght){
			V = Height*Leght;
		}

		float A = V*2f;
		if(A > RoomPrefs1.getAirVolume()){
			A = RoomPrefs1.getAirVolume();
		}
		RoomPrefs1.Fill(A);

	}
}
