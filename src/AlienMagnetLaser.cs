/*
 * Lets four control panels move four magnets, each within a small clamped box, and every frame
 * requests power for the generators whose lasers reach their goal. The request is made by setting
 * each generator's bool1 and then calling UpdateGenerator. Activate raises the start button and
 * enables the lasers.
 */
using UnityEngine;
using System.Collections;

public class AlienMagnetLaser : MonoBehaviour {
	public bool powered;
	public bool done;
	public Vector3[] magPos;
	public GameObject[] generators;
	public GameObject[] magControl;
	public GameObject[] magnets;
	public Laser[] lasers;
	
	public float height;
	
	private GameObject button;
	
	// Use this for initialization
	void Start () {
		lasers = GetComponentsInChildren<Laser>();
		button = transform.Find("AlienStartButton").gameObject;
		Vector3 pos = button.transform.localPosition;
		// Position y is always half the scale y, keeping the two in step as StartUp grows the
		// button.
		pos.y = 0.1f*height*0.5f;
		button.transform.localPosition = pos;
		pos = button.transform.localScale;
		pos.y =  0.1f*height;
		button.transform.localScale = pos;
	}
	
	// Update is called once per frame
	void Update () {
		for(int i = 0; i < 4; i++) {
			magPos[i].x = 6 - (i*3.0f);
			// Removes the base height (i + 2), adds the panel input, clamps to ±0.3 and restores
			// the base; e.g. for i = 1, y stays between 2.7 and 3.3, while x is fixed at 6, 3, 0
			// or -3.
			magPos[i].y = Mathf.Clamp(magPos[i].y - (i+2) + magControl[i].transform.Find("Buttonh").localPosition.z * 0.25f * Time.deltaTime, -0.3f, 0.3f) + (i+2);
			magPos[i].z = Mathf.Clamp(magPos[i].z + magControl[i].transform.Find("Buttonw").localPosition.z * 0.25f * Time.deltaTime, -0.3f, 0.3f);
			magnets[i].transform.localPosition = magPos[i];
		}
		checkDone();
	}
	
	private void checkDone() {
		// Clearing every flag before setting the hit ones means a generator stays requested only
		// while a laser's goalObj belongs to it.
		for (int i = 0; i < 4; i++) {
			generators[i].GetComponent<AlienAnimation>().bool1 = false;
		}
		for (int i = 0; i < 4; i++) {
			if(lasers[i].goalObj != null) {
				lasers[i].goalObj.transform.parent.GetComponent<AlienAnimation>().bool1 = true;
			}
		}
		
		for (int i = 0; i < 4; i++) {
			generators[i].GetComponent<AlienAnimation>().UpdateGenerator();
		}
	}
	
	IEnumerator StartUp() {
		if(!powered) {
			button.audio.Play();
			powered = true;
			button.tag = "Untagged";
			Vector3 pos;
			// Grows over about 0.9 s; the loop ends below 1, so full height is set afterwards.
			for(float t = 0.1f; t < 1.0f; t += Time.deltaTime) {
				button.audio.pitch += (-0.02f + Random.value*0.12f);
				
				pos = button.transform.localPosition;
				pos.y = t*height*0.5f;
				button.transform.localPosition = pos;
				pos = button.transform.localScale;
				pos.y =  t*height;
				button.transform.localScale = pos;
				yield return 0;
			}
			pos = button.transform.localPosition;
			pos.y = height*0.5f;
			button.transform.localPosition = pos;
			pos = button.transform.localScale;
			pos.y = height;
			button.transform.localScale = pos;
			
			// The lasers start only once the button is fully raised.
			foreach(Laser l in lasers) {
				l.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Repeat calls do nothing more, because StartUp checks powered.
	/// </summary>
	public void Activate () {
		StartCoroutine(StartUp());
	}
}
