/*
 * Places collectible objects at five randomly chosen spawn points when the scene starts, and
 * creates the civilians and police cars that the missions use near the player. The code relies on
 * fixed SpawnObjects slots: entry 0 holds the collectible and its MoneyPerObject, entry 1 the
 * civilian prefabs and entry 2 the police prefabs. Start picks the points and spawns the
 * collectibles, and the mission methods are then called from the UI. For missions 1 and 2, the
 * start call must come first, because the end call reuses the civilian that the start call stored.
 */
using UnityEngine;

/// <summary>
/// Serializable so each entry can be edited as an array element in the Inspector.
/// </summary>
[System.Serializable]
public class ObjectsToSpawn
{
	public string Name;
	public GameObject[] SpawnObjects;
	public int NumberOfObjects;
	public int MoneyPerObject = 200;
	private GameObject[] ObjectList;

	public GameObject[] GetObjectList()
	{
		return(ObjectList);
	}
	
	public void SetObjectList(GameObject[] list)
	{
		ObjectList = list;
	}
}
public class GcObjectSpawner : MonoBehaviour
{
	GameObject Player;
	GameObject Civilian;	
	GameObject PoliceCar;

    public ObjectsToSpawn[] SpawnObjects;
	public GameObject[] ObjectSpawnPoints;
	public Vector3 PoliceCarSpawnPointPos;
	
    int CurrentMoney;
	int SpawnPoint1;
	int SpawnPoint2; 
	int SpawnPoint3;
	int SpawnPoint4;
	int SpawnPoint5;

	/// <summary>
	/// Five slots, filled by FncSelectSpawnPoints with distinct indices into ObjectSpawnPoints.
	/// </summary>
	public int[] SelectedSpawnPoints =  new int[5];
	// Use this for initialization
	void Start () 
	{
		Player = GameObject.FindGameObjectWithTag("Player");
		CurrentMoney = PlayerPrefs.GetInt("CurrentMoney");
		FncSelectSpawnPoints();
		FncSpawnObjects();
	}

	/// <summary>
	/// A pick that repeats an earlier slot is drawn again and its slot is retried, so the five
	/// indices end up distinct; this needs at least five spawn points. All points are then
	/// deactivated, and only the five chosen ones are reactivated.
	/// </summary>
	public void FncSelectSpawnPoints()
	{
		for(int i=0; i<5; i++)
		{
			SelectedSpawnPoints[i] = Random.Range(0, ObjectSpawnPoints.Length);
			for(int j = 0; j<i; j++)
			{
				if(SelectedSpawnPoints[i] == SelectedSpawnPoints[j])
				{
					SelectedSpawnPoints[i] = Random.Range(0, ObjectSpawnPoints.Length);
					i--;
				}
			}
		}
		for(int i=0; i<ObjectSpawnPoints.Length; i++)
		{
			ObjectSpawnPoints[i].SetActive(false);
		}
		for(int i=0; i<SelectedSpawnPoints.Length; i++)
		{
			ObjectSpawnPoints[SelectedSpawnPoints[i]].SetActive(true);
		}
	}
	
	void FncSpawnObjects()
	{
		for(int i=0; i<SelectedSpawnPoints.Length; i++)
		{
			// One instance of entry 0's first prefab is placed at each chosen point and parented
			// to it, so deactivating the point also hides its object.
			GameObject eachObj = Instantiate(SpawnObjects[0].SpawnObjects[0], ObjectSpawnPoints[SelectedSpawnPoints[i]].transform.position , Quaternion.identity) as GameObject;
			eachObj.transform.parent = ObjectSpawnPoints[SelectedSpawnPoints[i]].transform;
		}
	}

	public void FncIncreaseMoney()
	{
		// The stored value is reread before adding, so earlier changes such as mission rewards are
		// kept: 1000 stored plus the default 200 saves 1200.
		CurrentMoney = PlayerPrefs.GetInt("CurrentMoney");
		CurrentMoney = CurrentMoney + SpawnObjects[0].MoneyPerObject;
		PlayerPrefs.SetInt("CurrentMoney", CurrentMoney);
	}

	/// <summary>
	/// With true, a random civilian is created 5 units along x and z from the player and marked as
	/// starting mission 1. With false, that same civilian is reactivated beside the player and
	/// marked as ended, which needs an earlier true call.
	/// </summary>
	public void FncSpawnMission1(bool start)
	{
		if(start)
		{
			var SpawnNum = Random.Range(0, SpawnObjects[1].SpawnObjects.Length);
			Civilian = Instantiate(SpawnObjects[1].SpawnObjects[SpawnNum], Player.transform.position + new Vector3(5, 0.2f, 5), Quaternion.identity) as GameObject;
			Civilian.GetComponent<HumanScript>().MissionStart = true;
			Civilian.GetComponent<HumanScript>().MissionType = 1;
		}
		else
		{
			Civilian.transform.position = Player.transform.position + new Vector3(0, 0.2f, 0);
			Civilian.SetActive(true);
			Debug.Log("SpawnMission 1 false called");
			Civilian.GetComponent<HumanScript>().MissionStart = false;
		}
	}

	public void FncSpawnMission2(bool start)
	{
		if(start)
		{
			var SpawnNum = Random.Range(0, SpawnObjects[1].SpawnObjects.Length);
			Civilian = Instantiate(SpawnObjects[1].SpawnObjects[SpawnNum], Player.transform.position + new Vector3(5, 0.2f, 5), Quaternion.identity) as GameObject;
			Civilian.GetComponent<HumanScript>().MissionStart = true;
			Civilian.GetComponent<HumanScript>().MissionType = 2;
		}
		else
		{
			Civilian.transform.position = Player.transform.position + new Vector3(0, 0.2f, 0);
			Civilian.SetActive(true);
			Civilian.GetComponent<HumanScript>().MissionStart = false;
		}
	}
	/// <summary>
	/// Both branches create a random police car with its siren on: with true it goes 10 units along
	/// z from the player, and with false it goes to PoliceCarSpawnPointPos.
	/// </summary>
	public void FncSpawnMission2Police(bool start)
	{
		if(start)
		{
			var SpawnNum = Random.Range(0, SpawnObjects[2].SpawnObjects.Length);
			PoliceCar = Instantiate(SpawnObjects[2].SpawnObjects[SpawnNum], Player.transform.position + new Vector3(0, 0.2f, 10), Quaternion.identity) as GameObject;
			PoliceCar.GetComponentInChildren<Siren>().FncSirenState(true);
		}
		else
		{
			var SpawnNum = Random.Range(0, SpawnObjects[2].SpawnObjects.Length);
			PoliceCar = Instantiate(SpawnObjects[2].SpawnObjects[SpawnNum], PoliceCarSpawnPointPos + new Vector3(0, 0.2f, 0), Quaternion.identity) as GameObject;
			PoliceCar.GetComponentInChildren<Siren>().FncSirenState(true);
		}
	}

	/// <summary>
	/// The first civilian and first police prefabs are used here, and both must carry HumanScript
	/// because each gets MissionStart set.
	/// </summary>
	public void FncSpawnStartMission2()
	{
		var CivilianSpawn2 = Instantiate(SpawnObjects[1].SpawnObjects[0], Player.transform.position + new Vector3(5, 0.2f, 5), Quaternion.identity) as GameObject;
		var PoliceSpawn2 = Instantiate(SpawnObjects[2].SpawnObjects[0], Player.transform.position + new Vector3(5.5f, 0.2f, 5.3f), Quaternion.identity) as GameObject;
		CivilianSpawn2.GetComponent<HumanScript>().MissionStart = true;
		PoliceSpawn2.GetComponent<HumanScript>().MissionStart = true;
	}

	public void FncSpawnEndMission2()
	{
		var CivilianSpawn2 = Instantiate(SpawnObjects[1].SpawnObjects[0], Player.transform.position + new Vector3(0, 0.2f, 0), Quaternion.identity) as GameObject;
		var PoliceSpawn2 = Instantiate(SpawnObjects[2].SpawnObjects[0], Player.transform.position + new Vector3(1, 0.2f, 1), Quaternion.identity) as GameObject;
		CivilianSpawn2.GetComponent<HumanScript>().MissionStart = false;
		PoliceSpawn2.GetComponent<HumanScript>().MissionStart = false;
	}
}
