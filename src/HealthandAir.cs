/*
 * Tracks the player's health and air and plays footstep, landing and water sounds. Start repeats
 * doHealthandAir once a second, which regenerates health, spends air underwater and hurts once air
 * runs out. FixedUpdate detects landings to deal fall damage and picks audio by how far the body
 * sits below CharacterScript's water level. doDamage is where death happens: at zero health it
 * stops the timed tick, calls Kill and disables this component.
 */
using UnityEngine;

public class HealthandAir : MonoBehaviour {
	public bool Invincible;
	public int MaximumHealth = 100;
	public int Health = 100;
	public int MaximumAir = 30;
	public int Air = 30;
	float WaterVolume;
	public GameObject partSys;
	/// <summary>
	/// lastVelocityY and prevVelocityY are the vertical speeds of the last two airborne steps;
	/// lastVelocityY is zeroed on every grounded step.
	/// </summary>
	float lastVelocityY;
	float prevVelocityY;
	public AudioClip WaterDeep;
	public AudioClip WaterNormal;
	public AudioClip WaterShallow;
	public AudioClip nowaterWalk;
	public AudioClip FallHit;
	public AudioClip FallHitDmg;
	public bool iswalking;

	// Use this for initialization
	void Start () {
		if(!(audio.isPlaying)){
			audio.Play();
		}
		// The first tick comes one second after Start, and then one follows every second.
		InvokeRepeating("doHealthandAir",1f, 1f);
	}
	
	// Update is called once per frame
	void Update () {

	transform.Find("Walking").audio.pitch = Time.timeScale;
	}

	void FixedUpdate(){
		if(GetComponent<CharacterController>().velocity.magnitude > 0.2f){
			iswalking = true;
		}else{
			iswalking = false;
		}
		if(!GetComponent<CharacterController>().isGrounded){
			prevVelocityY = lastVelocityY;
			lastVelocityY = GetComponent<CharacterController>().velocity.y;
		}else{
			// Skips the landing when the final airborne speed more than doubled over the step
			// before. For example, prev -5 and last -14 fail because -10 > -14, while prev -12 and
			// last -14 pass because -24 <= -14.
			if(prevVelocityY*2f <= lastVelocityY){
				if(lastVelocityY < -10f){
					// Takes 9 off the speed, then squares it for damage: -14 becomes -5 for 25
					// damage, and the volume is 5/8 = 0.625.
					lastVelocityY += 9f;
					doDamage((int)(lastVelocityY*lastVelocityY));
					transform.Find("Falling").audio.clip = FallHitDmg;
					transform.Find("Falling").audio.volume = Mathf.Clamp(-lastVelocityY/8f, 0.25f, 1f);
					transform.Find("Falling").audio.Play();
				}else if(lastVelocityY < -2f){
					transform.Find("Falling").audio.clip = FallHit;
					transform.Find("Falling").audio.volume = Mathf.Clamp(-lastVelocityY/20f, 0.1f, 1f);
					transform.Find("Falling").audio.Play();
				}
			}
			// Resetting here makes a later landing measure only its own fall.
			lastVelocityY = 0f;
		}
		// Submerged means the water is more than 0.75 above the position. Footsteps stop, the
		// particle system plays, and this object's own audio fades in by 0.02 per step up to 1.
		if(transform.position.y + 0.75f < GetComponent<CharacterScript>().getWaterLevel()){
			if(transform.Find("Walking").audio.isPlaying){
				transform.Find("Walking").audio.Stop();
			}



			if(!(audio.isPlaying)){
				audio.Play();
			}
			partSys.transform.particleSystem.Play();
			if(WaterVolume <= 0.98f){
				WaterVolume += 0.02f;
				audio.volume = WaterVolume;
			}
		}else{
			// Otherwise the footstep clip follows depth bands: water above y-0.25, above y-0.75,
			// above y-0.95, or dry. Only the deepest band ignores isGrounded; the other bands
			// pause the clip when airborne or still.
			if(transform.position.y - 0.25f < GetComponent<CharacterScript>().getWaterLevel()){
				transform.Find("Walking").audio.clip = WaterDeep;
				if(!transform.Find("Walking").audio.isPlaying && iswalking){
					transform.Find("Walking").audio.Play();
				}else if(transform.Find("Walking").audio.isPlaying && !iswalking){
					transform.Find("Walking").audio.Pause();
				}
			}else if(transform.position.y - 0.75f < GetComponent<CharacterScript>().getWaterLevel()){
				transform.Find("Walking").audio.clip = WaterNormal;
				if(!transform.Find("Walking").audio.isPlaying && GetComponent<CharacterController>().isGrounded && iswalking){
					transform.Find("Walking").audio.Play();
				}else if(transform.Find("Walking").audio.isPlaying ){
					if(!GetComponent<CharacterController>().isGrounded || !iswalking){
						transform.Find("Walking").audio.Pause();
					}
				}
			}else if(transform.position.y - 0.95f < GetComponent<CharacterScript>().getWaterLevel()){
				transform.Find("Walking").audio.clip = WaterShallow;
				if(!transform.Find("Walking").audio.isPlaying && GetComponent<CharacterController>().isGrounded && iswalking){
					transform.Find("Walking").audio.Play();
				}else if(transform.Find("Walking").audio.isPlaying){
					if(!GetComponent<CharacterController>().isGrounded || !iswalking){
						transform.Find("Walking").audio.Pause();
					}
				}
			}else{
				transform.Find("Walking").audio.clip = nowaterWalk;
				if(!transform.Find("Walking").audio.isPlaying && GetComponent<CharacterController>().isGrounded && iswalking){
					transform.Find("Walking").audio.Play();
				}else if(transform.Find("Walking").audio.isPlaying){
					if(!GetComponent<CharacterController>().isGrounded || !iswalking){
						transform.Find("Walking").audio.Pause();
					}
				}
			}

			if(Health <= 0){
				transform.Find("Walking").audio.Stop();
			}
			
			
			partSys.transform.particleSystem.Stop();
			// Out of water the audio fades by 0.05 per step and is paused once the volume is below
			// 0.05.
			if(WaterVolume >= 0.05f){
				WaterVolume -= 0.05f;
				audio.volume = WaterVolume;
			}else{
				audio.Pause();
			}
		}
	}

	private void doHealthandAir(){
		if(Health + 5 <= MaximumHealth){
			Health+=5;
		}else{
			Health = MaximumHealth;
		}
		
		if(transform.position.y + 0.75f < GetComponent<CharacterScript>().getWaterLevel()){
			// Underwater each tick spends one air. At zero air it deals 15 damage and moves the
			// controller opposite the camera's view by 25 times deltaTime.
			if(Air > 0){
				Air --;
			}else{
				doDamage(15);
				Vector3 ForwardVel = (-Camera.main.transform.forward)*25f;
				GetComponent<CharacterController>().Move(ForwardVel*Time.deltaTime);
			}
		}else{
			// Above water, air refills by 10 per tick up to the maximum; with a maximum of 30, 25
			// becomes 30.
			if(Air + 10 < MaximumAir){
				Air += 10;
			}else{
				Air = MaximumAir;
			}
		}
	}

	public void doDamage(int Value){
		if(!Invincible){
			Health = Health - Value;
			// Disabling the component stops Unity from calling Update and FixedUpdate, and the
			// cancelled invoke stops the regeneration.
			if(Health <= 0){
				CancelInvoke("doHealthandAir");
				transform.GetComponent<CharacterScript>().Kill();
				enabled = false;
			}
		}
	}
}
