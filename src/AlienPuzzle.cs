/*
 * Runs a wave-matching puzzle: Start draws three one-period sine textures on the first three child
 * renderers, and a target wave built from three random frequencies on the fifth. Each frame, the
 * slider buttons set the frequencies in waveAmp, and the fourth texture is redrawn from them with
 * the same formula as the target. The laser's color, pitch and width follow waveAmp, and the laser
 * widens only when all three frequencies match their targets.
 */
using UnityEngine;

public class AlienPuzzle : MonoBehaviour {

	public float[] waveAmp;
	/// <summary>
	/// Target frequencies, each drawn from 0.5 to 8; the player's waveAmp values must land within
	/// 0.2 of these.
	/// </summary>
	public float[] randoms;
	
	public Texture2D[] waveTexs;
	MeshRenderer[] materials;
	/// <summary>
	/// Half-thickness of a drawn wave band in pixels; the band grows to twice this where the wave
	/// crosses its midline.
	/// </summary>
	public int  deltaH;
	public GameObject laserObj;
	public GameObject[] buttons;

    public bool amake = false;

	void Start () {
		randoms = new float[3];
		randoms[0] = Random.Range(0.5f,8f);
		randoms[1] = Random.Range(0.5f,8f);
		randoms[2] = Random.Range(0.5f,8f);
		materials = GetComponentsInChildren<MeshRenderer>();
		waveTexs = new Texture2D[5];
		for(int i = 0; i < 5; i++){
			waveTexs[i] = new Texture2D(200,200, TextureFormat.ARGB32, false, false);
		
		}	
		for(int i = 0; i < 5; i++){
						materials[i].material.color = Color.white;

				}
		Color[] colors = {Color.red, Color.green, Color.blue};
		for(int i = 0; i<3;i++){
			for(int j = 0; j<waveTexs[i].width;j++){
				// One full sine period spans the 200-pixel width: at j = 50 the sine is 1, giving
				// 100 + 100 = 200, the top edge.
				int positionH = (int)(waveTexs[i].height*0.5f)+(int)(  Mathf.Sin(2f*j*Mathf.PI/waveTexs[i].width)*waveTexs[i].height*0.5f);
				// Thickens the band where cos² is large so the steep parts stay visible: at j = 0
				// the half-thickness is 2 × deltaH, and at j = 50 it is just deltaH.
				int deltaHeight = deltaH+(int)(Mathf.Pow((Mathf.Cos(2f*j*Mathf.PI/waveTexs[i].width)),2)*deltaH);
				for(int k = 0; k<waveTexs[i].height;k++){
					if(positionH-deltaHeight<k&&positionH+deltaHeight>k){
						waveTexs[i].SetPixel(j,k,colors[i]);
					}
					else{
						waveTexs[i].SetPixel(j,k,Color.black);
					}
				}
			}
			waveTexs[i].Apply();
			materials[i].material.mainTexture = waveTexs[i];
		}
		Color c = new Color(randoms[0]/8f,randoms[1]/8f,randoms[2]/8f,1);
		for(int j = 0; j<waveTexs[4].width;j++){
			int positionH = (int)(waveTexs[0].height*0.5f)+(int)(  Mathf.Sin(randoms[0]*2f*j*Mathf.PI/waveTexs[0].width)*waveTexs[0].height*0.5f);
			int positionH2 = (int)(waveTexs[1].height*0.5f)+(int)(  Mathf.Sin(randoms[1]*2f*j*Mathf.PI/waveTexs[1].width)*waveTexs[1].height*0.5f);
			int positionH3 = (int)(waveTexs[2].height*0.5f)+(int)(  Mathf.Sin(randoms[2]*2f*j*Mathf.PI/waveTexs[2].width)*waveTexs[2].height*0.5f);
			
			int deltaHeight = deltaH+(int)(Mathf.Pow((Mathf.Cos(randoms[0]*2f*j*Mathf.PI/waveTexs[0].width)),2)*deltaH);
			int deltaHeight2 = deltaH+(int)(Mathf.Pow((Mathf.Cos(randoms[1]*2f*j*Mathf.PI/waveTexs[1].width)),2)*deltaH);
			int deltaHeight3 = deltaH+(int)(Mathf.Pow((Mathf.Cos(randoms[2]*2f*j*Mathf.PI/waveTexs[2].width)),2)*deltaH);

			// The target's centre is the mean of the three waves' centres, while its band
			// half-height is the sum of the three thicknesses divided by 2, not 3.
			int avHeight = (positionH+positionH2+positionH3)/3;
			int avdeltaH = (deltaHeight+deltaHeight2+deltaHeight3)/2;
			for(int k = 0; k<waveTexs[3].height;k++){
					if(avHeight-avdeltaH<k && avHeight+avdeltaH>k){
						waveTexs[4].SetPixel(j,k,c);
					}
					else{
						waveTexs[4].SetPixel(j,k,Color.black);
					}
				}
		}
		waveTexs[4].Apply();
		materials[4].material.mainTexture = waveTexs[4];
	
	}
	public void Clamp(){
		for(int i = 0; i<3;i++){
			Vector3 lp = buttons[i].transform.localPosition;
			// Holds the buttons on fixed rails at x = 0.25, 0.20 and 0.15 and at y = 0, so only z
			// is player-driven.
			lp.x = 0.25f-0.05f*i;
			lp.z = Mathf.Clamp(lp.z,-0.2f,0.2f);

			lp.y = 0;
			buttons[i].transform.localPosition = lp;
			// Each call shifts the frequency by at most 0.2 × 0.2 = 0.04, and Update calls this
			// every frame; the lower limit of 0.1 also keeps the pitch divisor nonzero.
			waveAmp[i] = Mathf.Clamp(waveAmp[i]+lp.z*0.2f,0.1f,8.1f);
		}
	}
	void Update () {
		Clamp();
		for(int i = 0; i<3;i++){
			// Tiling the one-period texture waveAmp times horizontally shows a wave of that
			// frequency without redrawing it.
			materials[i].material.mainTextureScale = new Vector2(waveAmp[i],1f);
		}
		Color c = new Color(waveAmp[0]/8f,waveAmp[1]/8f,waveAmp[2]/8f,1);

		for(int j = 0; j<waveTexs[3].width;j++){
			int positionH = (int)(waveTexs[0].height*0.5f)+(int)(  Mathf.Sin(waveAmp[0]*2f*j*Mathf.PI/waveTexs[0].width)*waveTexs[0].height*0.5f);
			int positionH2 = (int)(waveTexs[1].height*0.5f)+(int)(  Mathf.Sin(waveAmp[1]*2f*j*Mathf.PI/waveTexs[1].width)*waveTexs[1].height*0.5f);
			int positionH3 = (int)(waveTexs[2].height*0.5f)+(int)(  Mathf.Sin(waveAmp[2]*2f*j*Mathf.PI/waveTexs[2].width)*waveTexs[2].height*0.5f);

			int deltaHeight = deltaH+(int)(Mathf.Pow((Mathf.Cos(waveAmp[0]*2f*j*Mathf.PI/waveTexs[0].width)),2)*deltaH);
			int deltaHeight2 = deltaH+(int)(Mathf.Pow((Mathf.Cos(waveAmp[1]*2f*j*Mathf.PI/waveTexs[1].width)),2)*deltaH);
			int deltaHeight3 = deltaH+(int)(Mathf.Pow((Mathf.Cos(waveAmp[2]*2f*j*Mathf.PI/waveTexs[2].width)),2)*deltaH);

			int avHeight = (positionH+positionH2+positionH3)/3;
			int avdeltaH = (deltaHeight+deltaHeight2+deltaHeight3)/2;
			for(int k = 0; k<waveTexs[3].height;k++){
					if(avHeight-avdeltaH<k && avHeight+avdeltaH>k){
						waveTexs[3].SetPixel(j,k,c);
					}
					else{
						waveTexs[3].SetPixel(j,k,Color.black);
					}
				}
		}
		waveTexs[3].Apply();
		materials[3].material.mainTexture = waveTexs[3];
		c.a = 0.85f;
		laserObj.GetComponent<MeshRenderer>().material.color = c;
		laserObj.GetComponent<MeshRenderer>().material.SetColor("_SpecColor",c);
		laserObj.GetComponent<Light>().color = c;
		// Example: with all three values at 4, (0.25 × 0.25) / 1 = 0.0625, so the pitch is 0.5625.
		laserObj.audio.pitch = 0.5f+((waveAmp[0]/16f*(waveAmp[1]/16f))/(waveAmp[2]/4f));
		if(Time.timeScale<0.1f){
			laserObj.audio.pitch = 0;
		}
        amake = true;
        for (int i = 0; i < 3; i++)
        {
            // A frequency counts as matched when it lies within 0.2 of its target, limits
            // included; any single miss clears amake.
            if (randoms[i] - 0.2f > waveAmp[i] || randoms[i] + 0.2f < waveAmp[i])
            {
                amake = false;
            }
        }

        if (amake)
        {
            laserObj.transform.localScale = new Vector3(3.2f, 120, 3.2f);
            laserObj.GetComponent<Light>().range = 120 * 2;
        }
        else
        {
            laserObj.transform.localScale = new Vector3(0.64f, 120, 0.64f);
            laserObj.GetComponent<Light>().range = 120 * 0.5f;
        }
	}
}
