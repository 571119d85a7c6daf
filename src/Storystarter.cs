/*
 * One-shot trigger that shows its note to the entering player, raises an alert, then destroys
 * itself.
 */
using UnityEngine;

public class Storystarter : MonoBehaviour {
	
	public void OnTriggerEnter (Collider other){
		if(other.tag.Equals("Player")){
			// Toggles rather than sets the cursor lock, so the result depends on its prior state.
			Screen.lockCursor = !Screen.lockCursor;
			other.GetComponent<PauseMenu>().Note(true,transform.GetComponent<NoteText>().NoteInfo,transform.GetComponent<NoteText>().NoteName,transform.GetComponent<NoteText>().isStoryNote);
			other.GetComponent<CharacterScript>().Alert(); // Gerar viðvörun!
			Destroy(transform.gameObject);
		}
	}
}
