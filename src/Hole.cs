/*
 * Each physics step drains water from RoomUpper into RoomLower through an X by Z opening. It moves
 * twice the opening's area, limited by the water above and the air space below, emptying one room
 * and filling the other.
 */
using UnityEngine;

public class Hole : MonoBehaviour {
	public GameObject RoomUpper;
	public GameObject RoomLower;
	public float X;
	public float Z;
	float Area;
	RoomPrefs RoomPrefsUpper;
	RoomPrefs RoomPrefsLower;
	
	// Use this for initialization
	void Start () {
		Area = X*Z;
		RoomPrefsUpper = RoomUpper.GetComponent<RoomPrefs>();
		RoomPrefsLower = RoomLower.GetComponent<RoomPrefs>();
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		float A = Area*2f;
		if(A > RoomPrefsUpper.getWaterVolume()){
			A = RoomPrefsUpper.getWaterVolume();
		}
		if(A > RoomPrefsLower.getAirVolume()){
			A = RoomPrefsLower.getAirVolume();
		}

		RoomPrefsUpper.Empty(A);
		RoomPrefsLower.Fill(A);

	}
}
