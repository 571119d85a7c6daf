using UnityEngine;

public class Credits : MonoBehaviour {
	public int width;
	public int height;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Moves a fixed 0.04 per frame, so the scroll speed depends on the frame rate.
		Vector3 setPos = transform.position;
		setPos.y += 0.04f;
		transform.position = setPos;
	}

	void OnGUI(){
		// Centred horizontally, with the top edge placed at 90% of the free vertical space.
		if(GUI.Button(new Rect((Screen.width-width)*0.5f, (Screen.height-height)*0.9f, width, height), "Return"))
		{
			Application.LoadLevel(0);
		}
	}	
}
