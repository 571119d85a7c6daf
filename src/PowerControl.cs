/*
 * Runs a control panel that shares a limited power supply among numbered groups of doors and
 * pressurizers, and draws a tenth-scale map of the station beside it. Start builds cube markers
 * for solar stations, doors, rooms, water and pressurizers under this object. It names each marker
 * so later code can find it with transform.Find, and gives each group's capacity to the devices
 * that start powered. Update reads two lever handles and their capacitor rods to switch the panel
 * and the room lights, and resizes the water, relay and pressure markers every frame. setShow
 * chooses which map layer is coloured, while setPowered and the two reSupply overloads move energy
 * between devices by changing PowerOut against MaxPower for each group.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PowerControl : MonoBehaviour
{
	public GameObject Doors;
	private RoomPrefs[] AllRooms;
	private  int NumRooms;
	public GameObject Rooms;
	private Tranferer[] AllDoors;
	private int NumDoors;
	public GameObject Solar;
	private PowerStation[] AllPowerStations;
 	private int PowerStations;
	public GameObject Pressurizer;
	private Pressurizer[] AllPressurizers;
 	private int NumPressurizers;
	public GameObject powerObj, powerRod1, powerRod2;
	public GameObject lightObj, lightRod1, lightRod2;
	public Material OnMaterial,OffMaterial,NoPowerMaterial;									// material for the screen in the off state
	public Material NoPowerMaterialT;
	public Material PoweredMaterial,PoweredMaterialT;
	public Material OnMaterialT,OffMaterialT;
	public Material WaterMaterialT;
	private GameObject mainScreen;									// representation of the screen in the scene

	/// <summary>
	/// Map layer currently coloured: 0 doors, 1 room floods and pressurizers, 2 solar arrays.
	/// </summary>
	private int ShowState;
	private bool Powered;

	public bool lightPowered;
	
	/// <summary>
	/// Degrees the lever handle turns per 0.02 s tick of toggleSwitch2; the sign gives the
	/// direction.
	/// </summary>
	float rotation=4;

	/// <summary>
	/// Number of power groups; sizes the three per-group arrays. Every powerGroup index must be
	/// below it, and a "Relay"+i and "Spotlight"+i child must exist for each i.
	/// </summary>
	public int Relays;
	/// <summary>
	/// Capacity per group: summed station production minus base consumption, later raised or
	/// lowered when a station is passed to setPowered.
	/// </summary>
	private int[] MaxPower;
	/// <summary>
	/// Energy currently committed per group; MaxPower minus this is the spare shown by getPower and
	/// the relay bars.
	/// </summary>
	private int[] PowerOut;
	private int[] BaseConsumption;
	/// <summary>
	/// Energy each powered door takes from its group; also the spare below which a relay bar turns
	/// to OffMaterial.
	/// </summary>
	public int energyDoor;
	public int energyPressurizer;
	/// <summary>
	/// World offset added to every map marker's position.
	/// </summary>
	public Vector3 baseRoom;
	
	public AudioClip BeepUp,BeepDown;

	private void Start()
	{
		// Arrays are rebuilt here from Relays, so Relays must be set before Start runs.
		MaxPower=new int[Relays];
		PowerOut=new int[Relays];
		BaseConsumption=new int[Relays];
		mainScreen=transform.Find("MainScreen").gameObject;				// detect the main screen GameObject
		AllPowerStations=Solar.GetComponentsInChildren<PowerStation>();
		PowerStations=Solar.GetComponentsInChildren<PowerStation>().Length;
		AllDoors=Doors.GetComponentsInChildren<Tranferer>();
		NumDoors=Doors.GetComponentsInChildren<Tranferer>().Length;	
		AllRooms=Rooms.GetComponentsInChildren<RoomPrefs>(); 
		NumRooms=Rooms.GetComponentsInChildren<RoomPrefs>().Length;
		AllPressurizers=Pressurizer.GetComponentsInChildren<Pressurizer>();
	  	NumPressurizers=Pressurizer.GetComponentsInChildren<Pressurizer>().Length;
		// Each station adds its production to its group. Its marker uses collider extents*0.2,
		// which equals a tenth of the full size because extents are half sizes. The marker sits at
		// a tenth of the local position plus the parent position, raised 1 unit.
		for(int i=0;i<PowerStations;i++)
		{
			int powerGroup = AllPowerStations[i].powerGroup;
			MaxPower[powerGroup]+=AllPowerStations[i].getProduction();
			GameObject pStation=Solar.transform.GetChild(i).gameObject;
			GameObject temp=GameObject.CreatePrimitive(PrimitiveType.Cube);
			temp.transform.parent=transform;
			temp.layer=LayerMask.NameToLayer("IngoreCollison");
			temp.name="Solar"+i;
			temp.transform.localScale=pStation.transform.collider.bounds.extents*.2f;
			Vector3 v=pStation.transform.localPosition*.1f+pStation.transform.parent.position;
			v.y++;
			temp.transform.position=v+baseRoom;
		}
		for(int i=0;i<Relays;i++)
		{
			MaxPower[i]-=BaseConsumption[i];
		}
		for(int i=0;i<NumDoors;i++)
		{
			// Empty doors get no marker, so every later loop that looks up i.ToString() skips them
			// too.
			if (AllDoors[i].doorType == Tranferer.DoorType.Empty)
				continue;
			if(AllDoors[i].powerGroup==-1)
			{
				// Int Random.Range excludes the maximum, so the door gets group 0 to 3.
				AllDoors[i].powerGroup=Random.Range(0,4);
				print("Door "+AllDoors[i].name+" has no assinged group");
			}
			int powerGroup = AllDoors[i].powerGroup;
			// Doors that start powered claim energy in the order found. With MaxPower 10 and
			// energyDoor 3, three doors take 3, 6 and 9; a fourth would need 12 and is switched
			// off.
			if (AllDoors[i].Powered)
			{
				if(PowerOut[powerGroup] + energyDoor <= MaxPower[powerGroup])
				{
					AllDoors[i].setPowered(true);
					PowerOut[powerGroup]+=energyDoor;
				}
				else
				{
					AllDoors[i].setPowered(false);
				}
			}
			// The marker is named by the door's array index so setPowered can int.Parse it back.
			GameObject temp=GameObject.CreatePrimitive(PrimitiveType.Cube);
			temp.transform.parent=transform;
			temp.name=i.ToString();
			temp.layer=LayerMask.NameToLayer("IngoreCollison");
			temp.transform.localScale=new Vector3(AllDoors[i].Leght*.1f,AllDoors[i].Height*.1f,.1f);
			Vector3 v=AllDoors[i].transform.localPosition*.1f+AllDoors[i].transform.parent.position;
			v.y++;
			temp.transform.position=v+baseRoom;
			temp.transform.rotation=AllDoors[i].transform.rotation;
		}
		for(int i=0;i<NumRooms;i++)
		{
			int floor=1;
			// Rooms directly under "Rooms" get no markers; a parent named "Floor 2" sets the floor
			// number, which goes into the water marker's name.
			if(AllRooms[i].transform.parent.name.Equals("Rooms"))
				continue;
			if(AllRooms[i].transform.parent.name.Equals("Floor 2"))
				floor=2;
			GameObject temp=GameObject.CreatePrimitive(PrimitiveType.Cube);
			temp.transform.parent=transform;
			// Room markers lose their colliders, while door, station and pressurizer markers keep
			// theirs on the named layer.
			Destroy(temp.collider);
			temp.name=AllRooms[i].name;
			temp.transform.localScale=new Vector3(AllRooms[i].x*.1f,.03f,AllRooms[i].z*.1f);
			Vector3 v=AllRooms[i].transform.localPosition*.1f+AllRooms[i].transform.parent.position;
			v.y++;
			temp.transform.position=v+baseRoom;
			temp.GetComponent<MeshRenderer>().material=NoPowerMaterialT;
			temp=GameObject.CreatePrimitive(PrimitiveType.Cube);
			temp.transform.parent=transform;
			Destroy(temp.collider);
			temp.name=AllRooms[i].name+"Water"+floor;
			temp.transform.localScale=new Vector3(AllRooms[i].x*.1f,AllRooms[i].waterlevel*.1f,AllRooms[i].z*.1f);
			v=AllRooms[i].transform.localPosition*.1f+AllRooms[i].transform.parent.position;
			v.y+=1+AllRooms[i].waterlevel*.5f;
			temp.transform.position=v+baseRoom;
		}
		for (int i = 0; i < NumPressurizers; i++)
		{
			int powerGroup = AllPressurizers[i].powerGroup;
			// A pressurizer's Size is both its energy cost and the amount released when it is
			// unpowered.
			int energy = AllPressurizers[i].Size;
			if (AllPressurizers[i].Powered)
			{
				if (PowerOut[powerGroup] + energy <= MaxPower[powerGroup])
				{
					AllPressurizers[i].Powered = true;
					PowerOut[powerGroup] += energy;
				}
				else
				{
					AllPressurizers[i].Powered = false;
				}
			}
			GameObject temp = GameObject.CreatePrimitive(PrimitiveType.Cube);
			temp.transform.parent = transform;
			temp.layer=LayerMask.NameToLayer("IngoreCollison");
			// "Pressure" is 8 characters, so setPowered reads the index back with Substring(8):
			// "Pressure3" gives 3.
			temp.name = ("Pressure" + i);
			temp.transform.localScale = AllPressurizers[i].transform.GetChild(0).localScale * .1f;
			temp.transform.rotation = AllPressurizers[i].transform.rotation;
			Vector3 v = AllPressurizers[i].transform.localPosition * .1f + AllPressurizers[i].transform.parent.position;
			v.y++;
			temp.transform.position = v + baseRoom;

			temp = GameObject.CreatePrimitive(PrimitiveType.Cube);
			temp.transform.parent = transform;
			temp.layer = LayerMask.NameToLayer("IngoreCollison");
			temp.name = (AllPressurizers[i].sourceRoom.name + "Pressure");
			RoomPrefs room=AllPressurizers[i].sourceRoom.GetComponent<RoomPrefs>();
			// Gauge height is room height times the fill ratio: room.y 10 with 5 of 10 stored
			// gives 5.
			float y = room.y * AllPressurizers[i].StoredPressure / AllPressurizers[i].MaxPressure;
			temp.transform.localScale = new Vector3(room.x * .1f, y, room.z * .1f);
			v = room.transform.localPosition * .1f + room.transform.parent.position;
			v.y += (1+room.y*.05f);//because y scale cube is reletive to half the parent facing upwards
			temp.transform.position = v + baseRoom;
			temp.GetComponent<MeshRenderer>().material = NoPowerMaterialT;
		}
		// The panel starts off, which hides every marker just built.
		togglePower(false);											// no power on the screen yet
	}
	//========================GETTERS===============================
	public int getPower(int rNum)
	{
		// Spare energy of a group; negative when more is committed than the group produces.
		return MaxPower[rNum]-PowerOut[rNum];
	}
	//========================UPDATE =================================
	
	private void Update()
	{
		// The panel is on only while either power rod is Useable and the handle sits near 270
		// degrees; losing both rods or moving the handle off 270 turns it off.
		float Rot=powerObj.transform.Find("Handle").localRotation.eulerAngles.z;
		if((powerRod1.GetComponent<Capacitatior>().Useable()||powerRod2.GetComponent<Capacitatior>().Useable())==false)
		{
			if(Powered==true)
				togglePower(false);
		}
		else if(Powered==false)
		{
			if(Rot>269&&Rot<271)
				togglePower(true);
		}
		else if(Rot<269||Rot>271)
			togglePower(false);
		// The light lever follows the same rule through toggleLight, which flips rather than sets
		// the state.
		Rot=lightObj.transform.Find("Handle").localRotation.eulerAngles.z;
		if((lightRod1.GetComponent<Capacitatior>().Useable()||lightRod2.GetComponent<Capacitatior>().Useable())==false)
		{
			if(lightPowered==true)
				toggleLight();
		}
		else if(lightPowered==false)
		{
			if(Rot>269&&Rot<271)
				toggleLight();
		}
		else if(Rot<269||Rot>271)
			toggleLight();
		// Water markers follow the room levels each frame. A level of 0.3 or less hides the
		// marker, and a higher level shows it again only while the panel is powered.
		for(int i=0;i<NumRooms;i++)
		{
			int floor=1;
			if(AllRooms[i].transform.parent.name.Equals("Rooms"))
				continue;
			if(AllRooms[i].transform.parent.name.Equals("Floor 2"))
				floor=2;
			Transform temps=transform.Find(AllRooms[i].name+"Water"+floor);
			temps.localScale=new Vector3(AllRooms[i].x*.1f,AllRooms[i].waterlevel*.1f,AllRooms[i].z*.1f);
			Vector3 v=AllRooms[i].transform.localPosition*.1f+AllRooms[i].transform.parent.position;
			v.y+=1+AllRooms[i].waterlevel*.05f;
			transform.Find(AllRooms[i].name+"Water"+floor).position=v+baseRoom;
			if(AllRooms[i].waterlevel<=.3f)
				transform.Find(AllRooms[i].name+"Water"+floor).GetComponent<MeshRenderer>().enabled=false;
			else if(Powered==true)
				transform.Find(AllRooms[i].name+"Water"+floor).GetComponent<MeshRenderer>().enabled=true;
		}
		// Relay bars show spare energy: 50 spare gives height 0.5 and centre y 1.25, so the bar's
		// bottom stays at y 1.
		for(int i=0;i<Relays;i++)
		{
			transform.Find("Relay"+i).localScale=new Vector3(.18f,(MaxPower[i]-PowerOut[i])*.01f,.18f);
			Vector3 v=transform.Find("Relay"+i).position;
			v.y=1+(MaxPower[i]-PowerOut[i])*.005f;
			transform.Find("Relay"+i).position=v;
			if(MaxPower[i]-PowerOut[i]<energyDoor)
			{
				transform.Find("Relay"+i).GetComponent<MeshRenderer>().material=OffMaterial;
			}
			else
			{
				transform.Find("Relay"+i).GetComponent<MeshRenderer>().material=PoweredMaterialT;
			}
		}
		for (int i = 0; i < NumPressurizers; i++)
		{
			RoomPrefs room=AllPressurizers[i].sourceRoom.GetComponent<RoomPrefs>();
			// Same fill ratio as in Start, scaled by a further tenth.
			float y = room.y * .1f * AllPressurizers[i].StoredPressure / AllPressurizers[i].MaxPressure;
			transform.Find(AllPressurizers[i].sourceRoom.name + "Pressure").transform.localScale = new Vector3(room.x * .1f, y, room.z * .1f);
			Vector3 v = room.transform.localPosition * .1f + room.transform.parent.position;
			v.y += (1 + room.y * .05f);//because y scale cube is reletive to half the parent facing upwards
			transform.Find(AllPressurizers[i].sourceRoom.name + "Pressure").transform.position = v + baseRoom;
		}
	}
	//=====================METHODS===================================
	public void updateShow()
	{
		setShow(ShowState);
	}
	public string setShow(int x)
	{
		// While unpowered the call changes nothing and returns an empty string.
		if(Powered==false)
			return string.Empty;
		string s=string.Empty;
		// A negative argument steps to the next layer, and anything above 2 wraps to 0. From 2,
		// setShow(-1) gives 3, which wraps to 0 ("Doors").
		if(x<0)
			ShowState++;
		else
			ShowState=x;
		if(ShowState>2)
			ShowState=0;
		// The show button is toggled on every successful call.
		transform.Find("Pad/ShowButton").GetComponent<Switch>().toggle();
		string[] info={"Doors","Room floods","Solar Arrays"};
		s=info[ShowState];
		transform.Find("MainScreen/PowerText").GetComponent<TextMesh>().text=info[ShowState];
		for(int i=0;i<NumDoors;i++)
		{
			if(AllDoors[i].doorType==Tranferer.DoorType.Empty)
				continue;
			// In the door layer, broken doors are grey, powered locked doors use PoweredMaterialT,
			// powered unlocked doors OnMaterialT and unpowered doors OffMaterialT. Door markers
			// are tagged "illDoor" only in this layer.
			if(ShowState==0)
			{
				transform.Find(i.ToString()).tag="illDoor";
				if(AllDoors[i].Broken==true)
				{
					transform.Find(i.ToString()).GetComponent<MeshRenderer>().material=NoPowerMaterialT;
				}
				else if(AllDoors[i].Powered==true)
				{
					if(AllDoors[i].Locked==true)
					{
						transform.Find(i.ToString()).GetComponent<MeshRenderer>().material=PoweredMaterialT;
					}
					else
						transform.Find(i.ToString()).GetComponent<MeshRenderer>().material=OnMaterialT;
				}
				else
					transform.Find(i.ToString()).GetComponent<MeshRenderer>().material=OffMaterialT;
			}
			else
			{
				transform.Find(i.ToString()).GetComponent<MeshRenderer>().material=NoPowerMaterialT;
				transform.Find(i.ToString ()).tag = "Untagged";
			}
		}
		for(int i=0;i<NumRooms;i++)
		{
			int floor=1;
			if(AllRooms[i].transform.parent.name.Equals("Rooms"))
				continue;
			if(AllRooms[i].transform.parent.name.Equals("Floor 2"))
				floor=2;
			if(ShowState==1)
				transform.Find(AllRooms[i].name+"Water"+floor).GetComponent<MeshRenderer>().material=WaterMaterialT;
			else
				transform.Find(AllRooms[i].name+"Water"+floor).GetComponent<MeshRenderer>().material=NoPowerMaterialT;
		}
		for(int i=0;i<PowerStations;i++)
		{
			if(ShowState==2&&!AllPowerStations[i].broken)
				transform.Find("Solar"+i).GetComponent<MeshRenderer>().material=PoweredMaterialT;
			else
				transform.Find("Solar"+i).GetComponent<MeshRenderer>().material=NoPowerMaterialT;
		}
		for (int i = 0; i < NumPressurizers; i++)
		{
			// In the flood layer each unbroken pressurizer is tagged and coloured by its power
			// state, and its room's gauge uses PoweredMaterialT either way.
			if (ShowState == 1 && !AllPressurizers[i].broken)
			{
				transform.Find("Pressure" + i).tag = "illDoor";
				if (!AllPressurizers[i].Powered)
				{
					transform.Find(AllPressurizers[i].sourceRoom.name + "Pressure").GetComponent<MeshRenderer>().material = PoweredMaterialT;
					transform.Find("Pressure" + i).GetComponent<MeshRenderer>().material = OffMaterialT;
				}
				else
				{
					transform.Find(AllPressurizers[i].sourceRoom.name + "Pressure").GetComponent<MeshRenderer>().material = PoweredMaterialT;
					transform.Find("Pressure" + i).GetComponent<MeshRenderer>().material = OnMaterialT;
				}
			}
			else
			{
				transform.Find(AllPressurizers[i].sourceRoom.name + "Pressure").GetComponent<MeshRenderer>().material = NoPowerMaterialT;
				transform.Find("Pressure" + i).tag = "Untagged";
				transform.Find("Pressure" + i).GetComponent<MeshRenderer>().material = NoPowerMaterialT;
			}
		}
		return s;
	}

	public void togglePower(bool state)									// toggle function for Power State
	{
		// With neither rod Useable the requested state is overridden to off.
		if((powerRod1.GetComponent<Capacitatior>().Useable()||powerRod2.GetComponent<Capacitatior>().Useable())==false)
			state=false;
		Powered=state;
		if(Powered==true)									// if the panels power is on
		{
			mainScreen.transform.GetComponent<MeshRenderer>().material=OnMaterial;
		}
		else											// if the panels power is off
		{
			mainScreen.transform.GetComponent<MeshRenderer>().material=NoPowerMaterial;
		}
		transform.Find("Pad/ShowButton").GetComponent<Switch>().setPower(Powered);
		if(Powered==true)
		{
			setShow(ShowState);
		}
		if(Powered==true)
		{
			audio.clip=BeepUp;
		}
		else
		{
			audio.clip=BeepDown;
		}
		// Pitch varies randomly between 0.875 and 1.125.
		audio.pitch=1+(Random.value-.5f)*.25f;
		audio.Play();
		// Every map marker, relay bar and spotlight is shown or hidden with the panel.
		for(int i=0;i<NumDoors;i++)
		{
			if(AllDoors[i].doorType==Tranferer.DoorType.Empty)
				continue;
			transform.Find(i.ToString()).GetComponent<MeshRenderer>().enabled=Powered;
		}
		for(int i=0;i<NumRooms;i++)
		{
			int floor=1;
			if(AllRooms[i].transform.parent.name.Equals("Rooms"))
				continue;
			if(AllRooms[i].transform.parent.name.Equals("Floor 2"))
				floor=2;
			transform.Find(AllRooms[i].name).GetComponent<MeshRenderer>().enabled=Powered;
			transform.Find(AllRooms[i].name+"Water"+floor).GetComponent<MeshRenderer>().enabled=Powered;
		}
		for(int i=0;i<PowerStations;i++)
		{
			transform.Find("Solar"+i).GetComponent<MeshRenderer>().enabled=Powered;
		}
		for(int i=0;i<Relays;i++)
		{
		  	transform.Find("Spotlight"+i).GetComponent<Light>().enabled=Powered;
			transform.Find("Relay"+i).GetComponent<MeshRenderer>().enabled=Powered;
		}
		for (int i = 0; i < NumPressurizers; i++)
		{
			transform.Find(AllPressurizers[i].sourceRoom.name + "Pressure").GetComponent<MeshRenderer>().enabled=Powered;
			transform.Find("Pressure" + i).GetComponent<MeshRenderer>().enabled = Powered;
		}
		// Covers every child of the main screen, including the PowerText label.
		for(int i=0;i<transform.Find("MainScreen").childCount;i++)
		{
			transform.Find("MainScreen").GetChild(i).GetComponent<MeshRenderer>().enabled=Powered;
		}
	}
	public void toggleLight()
	{
		// Every room receives the same light state.
		lightPowered=!lightPowered;
		for(int i=0;i<NumRooms;i++)
		{
			AllRooms[i].poweredLight=lightPowered;
		}
		if(lightPowered==true)
		{
			audio.clip=BeepUp;
		}
		else
		{
			audio.clip=BeepDown;
		}
		audio.pitch=1+(Random.value-.5f)*.25f;
		audio.Play();
	}

	public void Jiont()
	{
		// Stopping all coroutines cancels any lever animation in progress, including the other
		// lever's.
		StopAllCoroutines();
		StartCoroutine(toggleSwitch2(powerObj.transform.Find("Handle")));
	}
	public void JiontLight()
	{
		StopAllCoroutines();
		StartCoroutine(toggleSwitch2(lightObj.transform.Find("Handle")));
	}
	IEnumerator toggleSwitch2(Transform trans)	/************ToggleSwitch IENUMERATOR *************/
	{
		// The direction is flipped, then fixed by the handle's position: from about 270 the handle
		// turns +4, from 0 it turns -4.
		rotation=-rotation;
		if(trans.localRotation.eulerAngles.z>269&&trans.localRotation.eulerAngles.z<271)
			rotation=4;
		else if(trans.localRotation.eulerAngles.z<1)
			rotation=-4;
		// Euler z runs from 0 to 360. Turning +4 from 270 passes 360, wraps below 90 and snaps to
		// 0; turning -4 from 0 passes 356 down to below 270 and snaps to 270. Each move takes
		// about 23 ticks.
		while(true)
		{
			trans.Rotate(0,0,rotation);
			if(trans.localRotation.eulerAngles.z<90)
			{
				trans.localRotation=Quaternion.Euler(0,0,0);
				break;
			}
			if(trans.localRotation.eulerAngles.z<270)
			{
				trans.localRotation=Quaternion.Euler(0,0,270);
				break;
			}
			yield return new WaitForSeconds(.02f);	
		}
	}
	//==============================
	public string setPowered(GameObject gameobj,string type)
	{
		switch(type)
		{
		case "Door":
		{
			string message;
			// Door markers are named by index, so the name parses straight to the array slot.
			int doorNum=int.Parse(gameobj.name);
			int powerGroup=AllDoors[doorNum].powerGroup;
			// Broken doors are reported and left unchanged.
			if(AllDoors[doorNum].Broken==true)
			{
				return "door broken";
			}
			// An unpowered door is powered only if its energy fits in the group's spare; a powered
			// door always releases its energy.
			if (!AllDoors[doorNum].Powered)
			{
				if (PowerOut[powerGroup] + energyDoor <= MaxPower[powerGroup])
				{
					AllDoors[doorNum].setPowered(true);
					PowerOut[powerGroup] += energyDoor;
					if (AllDoors[doorNum].Locked == true)
						message = "routing power to locked door";
					else
						message = "routing power to door";
				}
				else
				{
					message="not enough power";
				}//else
			}
			else
			{
				PowerOut[powerGroup]-=energyDoor;
				AllDoors[doorNum].setPowered(false);
				if(AllDoors[doorNum].Locked==true)
					message="removing power to locked door";
				else
					message="removing power to door";
			}
			if(AllDoors[doorNum].Powered==true)
			{
				if(AllDoors[doorNum].Locked==true)
				{
					gameobj.GetComponent <MeshRenderer>().material=PoweredMaterialT;
				}
				else
					gameobj.GetComponent<MeshRenderer>().material=OnMaterialT;
			}
			else
				gameobj.GetComponent<MeshRenderer>().material=OffMaterialT;
			return message;
		}//case
		case "Pressurizer":
			{
				string message;
				// Strips the 8-character "Pressure" prefix to get the index.
				int pressureNum = int.Parse(gameobj.name.Substring(8));
				int powerGroup = AllPressurizers[pressureNum].powerGroup;
				if (AllPressurizers[pressureNum].broken == true)
				{
					return "pressuizer broken";
				}
				if (!AllPressurizers[pressureNum].Powered)
				{
					// A closed valve blocks powering even when energy is available.
					if (AllPressurizers[pressureNum].Open)
					{
						if (PowerOut[powerGroup] + AllPressurizers[pressureNum].Size <= MaxPower[powerGroup])
						{
							AllPressurizers[pressureNum].Powered = true;
							PowerOut[powerGroup] += AllPressurizers[pressureNum].Size;
							message = "routing power to pressuizer";
						}
						else
						{
							message = "not enough power";
						}//else
					}
					else
					{
						message = "safety valve closed. Cannot pressurize.";
					}
				}
				else
				{
					PowerOut[powerGroup] -= AllPressurizers[pressureNum].Size;
					AllPressurizers[pressureNum].Powered = false;
					message = "removing power to pressuizer";
				}
				if (AllPressurizers[pressureNum].Powered == true)
				{
					gameobj.GetComponent<MeshRenderer>().material = OnMaterialT;
				}
				else
					gameobj.GetComponent<MeshRenderer>().material = OffMaterialT;
				return message;
			}
		case "PowerStation":
			{
				// Relies on the i-th child of Solar matching the i-th entry of AllPowerStations.
				for (int i = 0; i < PowerStations; i++)
				{
					if (Solar.transform.GetChild(i).gameObject.Equals(gameobj))
					{
						int powerGroup = AllPowerStations[i].powerGroup;
						if (!AllPowerStations[i].broken)
						{
							// An unbroken station adds its production to the group, a broken one
							// removes it. reSupply then rebalances that group.
							MaxPower[powerGroup] += AllPowerStations[i].prodution;
							reSupply(powerGroup);
						}
						else
						{
							MaxPower[powerGroup] -= AllPowerStations[i].prodution;
							reSupply(powerGroup);
						}
						if (ShowState == 2 && !AllPowerStations[i].broken)
							transform.Find("Solar" + i).GetComponent<MeshRenderer>().material = PoweredMaterialT;
						else
							transform.Find("Solar" + i).GetComponent<MeshRenderer>().material = NoPowerMaterialT;
						break;
					}
				}
			}
			return string.Empty;
		default:
			break;
		}
		return string.Empty;
	}
	public void reSupply(int powerGroup)
	{
		// The spare is checked again for each door. With MaxPower 7, PowerOut 9 and energyDoor 3,
		// the first powered door is shed, leaving 1 spare. Later doors are then neither shed nor
		// powered, since 1 is neither below 0 nor at least 3. A surplus of at least energyDoor
		// powers unbroken, unpowered doors.
		for(int i=0;i<NumDoors;i++)
		{
			if(AllDoors[i].doorType==Tranferer.DoorType.Empty)
				continue;
			if(AllDoors[i].powerGroup!=powerGroup)
				continue;
			if(MaxPower[powerGroup] - PowerOut[powerGroup]<0)
			{
				if(AllDoors[i].Powered)
				{
					PowerOut[powerGroup]-= energyDoor;
					AllDoors[i].setPowered(false);
					if(ShowState==0)
						transform.Find(i.ToString()).GetComponent<MeshRenderer>().material=OffMaterialT;
					else
						transform.Find(i.ToString()).GetComponent<MeshRenderer>().material=NoPowerMaterialT;
				}
			}
			else if(MaxPower[powerGroup] - PowerOut[powerGroup] >= energyDoor)
			{
				if(AllDoors[i].Powered==false && !AllDoors[i].Broken)
				{
					PowerOut[powerGroup]+= energyDoor;
					AllDoors[i].setPowered(true);
					if(ShowState==0)
						transform.Find(i.ToString()).GetComponent<MeshRenderer>().material=OnMaterialT;
					else
						transform.Find(i.ToString()).GetComponent<MeshRenderer>().material=NoPowerMaterialT;
				}
			}
		}
		// Pressurizers are only shed here when the group is over-committed, never re-powered.
		for (int i = 0; i < NumPressurizers; i++)
		{
			if (AllPressurizers[i].powerGroup != powerGroup)
				continue;
			if (MaxPower[powerGroup] - PowerOut[powerGroup] < 0)
			{
				if (AllPressurizers[i].Powered)
				{
					PowerOut[powerGroup] -= AllPressurizers[i].Size;
					AllPressurizers[i].Powered=false;
					if (ShowState == 1)
						transform.Find("Pressure" + i).GetComponent<MeshRenderer>().material = OffMaterialT;
					else
						transform.Find("Pressure" + i).GetComponent<MeshRenderer>().material = NoPowerMaterialT;
				}
			}
		}
	}
	public void reSupply(Tranferer door)
	{
		// Switches off the first powered door in the given door's group and powers the given door.
		// PowerOut is unchanged because one door's energy replaces another's; if no door in the
		// group is powered, nothing changes.
		for(int i=0;i<NumDoors;i++)
		{
			if(AllDoors[i].doorType==Tranferer.DoorType.Empty)
				continue;
			int powerGroup=door.powerGroup;
			if(AllDoors[i].powerGroup!=powerGroup)
				continue;
			if(AllDoors[i].Powered==true)
			{
				AllDoors[i].setPowered(false);
				door.setPowered(true);
				if(ShowState==0)
					transform.Find(i.ToString()).GetComponent<MeshRenderer>().material=OffMaterialT;
				break;
			}
		}
		// Repaints the given door's marker as on, and only in the door layer.
		for(int i=0;i<NumDoors;i++)
		{
			if(AllDoors[i]==door&&door.Powered==true)
			{
				if(ShowState==0)
					transform.Find(i.ToString()).GetComponent<MeshRenderer>().material=OnMaterialT;
				break;
			}
		}
	}
}
