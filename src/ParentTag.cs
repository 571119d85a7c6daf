using UnityEngine;

/// <summary>
/// Used to parent the Indicatory Text object to the player
/// so you always know where the note is currently located
/// </summary>
public class ParentTag : MonoBehaviour {
	
	/// <summary>
	/// Must be assigned in the inspector; Start dereferences it without a check.
	/// </summary>
	public GameObject parent;

	// Use this for initialization
	void Start () {
		// Reparenting keeps the current world position, so the label follows the player from
		// wherever it sat when the scene started.
		transform.parent = parent.transform;
	}
}
