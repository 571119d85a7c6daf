using UnityEngine;

public class Controls : MonoBehaviour
{
	public GameObject MagnetGroup; // the empty object containing all the magnets
	public MagenticForce[] Magnets; // all the magnet scripts in the magnet group
	public int MagnetIndex;
	TextMesh MagnetText;
	int[] Current;
	public float k;
	public GameObject powerRod1;
	public GameObject powerRod2;
	public bool Powered;

	void Awake()
	{
		Current = new int[3];
		MagnetText = transform.GetComponentInChildren<TextMesh>();
		Magnets = MagnetGroup.GetComponentsInChildren<MagenticForce>();
		// Sorts the magnets by height, lowest first, so index 0 is the bottom magnet. Each
		// magnet's slot is the count of magnets below it; of two magnets at the same height the
		// one found later counts the other as below, so every slot is filled.
		MagenticForce[] orderedList = new MagenticForce[MagnetGroup.GetComponentsInChildren<MagenticForce>().Length];
		for(int i=0; i<MagnetGroup.GetComponentsInChildren<MagenticForce>().Length;i++){
			int count=0;
			for(int j=0; j<MagnetGroup.GetComponentsInChildren<MagenticForce>().Length;j++){
				if(Magnets[i].transform.position.y>Magnets[j].transform.position.y || (Magnets[i].transform.position.y==Magnets[j].transform.position.y && i>j)){
					count++;
				}
			}
			orderedList[count] = Magnets[i];
		}
		Magnets = orderedList;
	}

	/// <summary>
	/// Current holds the ones, tens and hundreds digits as their place values. Each press raises
	/// one digit by one and wraps 9 back to 0, so 90 becomes 0.
	/// </summary>
	public void AddCurrent( int place)
	{
		if(!Powered){
			return;
		}
		// For place 1, the limit is 90; a value of 90 wraps to 0.
		if(Current[place] < 9f*Mathf.Pow(10f, place)){
			Current[place] += (int)Mathf.Pow(10f, place);
		}else{
			Current[place] = 0;
		}
	}

	void FixedUpdate()
	{
		if(powerRod1 != null && !powerRod1.GetComponent<Capacitatior>().Useable()){
			Powered = false;
		}else if(powerRod2 != null && !powerRod2.GetComponent<Capacitatior>().Useable()){
			Powered = false;
		}else{
			Powered = true;
		}

		foreach(MagenticForce M in Magnets){
			M.enabled = Powered;
		}

		if(Powered){
			MagnetText.text = "Magnet: "+ MagnetIndex+"\nPower: "+ (Current[0] + Current[1] + Current[2]);
			// Only the selected magnet's force is written each tick. The others keep the last
			// force they were given.
			Magnets[MagnetIndex].force = (Current[0] + Current[1] + Current[2]) * k;
		}else{
			MagnetText.text = "";
		}
	
	}

	public void SwitchMagnet()
	{
		if(!Powered){
			return;
		}
		MagnetIndex ++;
		if(MagnetIndex >= MagnetGroup.GetComponentsInChildren<MagenticForce>().Length){
			MagnetIndex = 0;
		}
		// Splits the stored force back into digits so the display continues from that magnet's
		// value. With force/k = 347, the digits are 300, 40 and 7; any fraction is dropped.
		float f = Magnets[MagnetIndex].force/k;
		Current[2] = ((int)(f/100f))*100;
		f -= Current[2];
		Current[1] = ((int)(f/10f))*10;
		f -= Current[1];
		Current[0] = (int)f;
	}
}
