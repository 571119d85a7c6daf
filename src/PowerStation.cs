/*
 * Reports power output, giving zero whenever the station is flagged broken.
 */
using UnityEngine;

public class PowerStation : MonoBehaviour {
	public int prodution;
	public int powerGroup;
	public bool broken;
	
	public int getProduction(){
		if(broken){
			return 0;
		}
		return prodution;
	}
}
