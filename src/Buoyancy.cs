using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lifts a Dynamic body by the water it displaces: the submerged part of its collider's bounds,
/// at 1000 per unit of volume, times gravity. The rooms' triggers hand it their water objects.
/// </summary>
public class Buoyancy : MonoBehaviour {
	public float density = 1000f;

	List<GameObject> Waters = new List<GameObject>();
	List<GameObject> subWaters = new List<GameObject>();

	public void putWaterRoom(GameObject newwater, bool isSub){
		if(!isSub){
			Waters.Add(newwater);
		}else{
			subWaters.Add(newwater);
		}
	}

	public void removeWaterRoom(GameObject newwater, bool isSub){
		if(!isSub){
			Waters.Remove(newwater);
		}else{
			subWaters.Remove(newwater);
		}
	}

	float getWaterLevel(){
		// Main waters come before sub waters; with none the body is in the open sea.
		GameObject water = Waters.Count > 0 ? Waters[0] : subWaters.Count > 0 ? subWaters[0] : null;
		if(water == null){
			return 99999;
		}
		return water.transform.localScale.y * 0.5f + water.transform.position.y;
	}

	void FixedUpdate () {
		Bounds b = collider.bounds;
		float depth = Mathf.Clamp(getWaterLevel() - b.min.y, 0, b.size.y);
		if(depth > 0){
			rigidbody.AddForce(-Physics.gravity * (b.size.x * b.size.z * depth * density));
		}
	}
}
