/*
 * Trigger that loads the next scene in build order or, in label-only mode, shows a hint while the
 * player is inside.
 */
using UnityEngine;

public class Transport : MonoBehaviour {
	public bool LabelOnly;
	
	public void OnTriggerEnter (Collider other){
		if(other.tag.Equals("Player")){
			if(!LabelOnly){
				// Stores the next level index on the player's menu before the load.
				other.GetComponent<PauseMenu>().setLevel(Application.loadedLevel+1);
				Application.LoadLevel(Application.loadedLevel+1);
			}else{
				other.GetComponent<PauseMenu>().subText = "To Next area";
			}
		}
	}
	public void OnTriggerExit (Collider other){
		// Resets the hint to a single space, only in label-only mode.
		if(other.tag.Equals("Player") && LabelOnly){
			other.GetComponent<PauseMenu>().subText = " ";
		}
	}
}
