/*
 * Attaches one inspector-set integer, number, to a game object.
 */
using UnityEngine;

public class Password : MonoBehaviour {
	public int number;
	
}
