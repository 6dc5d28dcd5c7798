/*
 * Runs the driving missions in the gameplay scene. Awake activates the car picked by the saved
 * CurrentCarId and caches scene objects and components. Start picks random start and end mission
 * points, applies the saved car stats and spawns a guidance arrow. Each frame FncGetDistance
 * offers a mission once the player stops at the start point, and for the type in Int_MissionType
 * it counts down and checks for success or failure. GameUi calls back into the public start, save
 * and completion methods, which reset the timer and the MissionStarted flag that the frame loop
 * reads.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

using EVP;

public class SceneManager : MonoBehaviour {
	public GameObject[] PoliceCars, Missions;
	public GameObject PoliceCarSpawner;
	public GameObject DirectionalArrow;

	/// <summary>
	/// Static, so other scripts can set pause state and mission type without a reference;
	/// FncGetDistance branches on types 1 to 3.
	/// </summary>
	[HideInInspector]
	public static bool isGamePaused;
	[HideInInspector]
	public static int Int_MissionType;

	/// <summary>
	/// Filled in Awake from the objects named CoM and DriverFrontPos, and exposed statically.
	/// </summary>
	public static GameObject Target;
	public static GameObject TargetFixedPosition;	

	private GameObject EnemyVehiclesParent, EnemyVehicleTrackParent, Player;
	private GameObject[] PoliceSpawnPoints;
	private bool MissionStarted, EnemyVehicleDestroyed, canPoliceCarSpawn = true;
	private int[] PoliceSpawnPointIds;
	/// <summary>
	/// Int_MissionStart and Int_MissionEnd index Missions, and FncMissionSelect keeps them
	/// different.
	/// </summary>
	private int Int_MissionStart, Int_MissionEnd, Int_Parent, Int_ChildVehicle;
	private float Flt_DistanceToMission, Flt_DistanceToTarget, Flt_DistanceInMissionPoints, DistanceToPoliceCars;
	private float MissionTimeRemaining, MissionTimeTotal;
	private DirectionalArrow DirectionalArrowScript;

	private Text Txt_MissionTime, Txt_CopNear;
	private Transform EnemyVehicle, EnemyVehicleTrack;

	private EVP.VehicleController EvpVehicleControllerScript;
	private EVP.VehicleAudio EvpVehicleAudioScript;
	private EVP.VehicleDamage EvpVehicleDamageScript;

	private GameUi GameUiScript;
	private GcObjectSpawner GcObjectSpawnerScript;


	void Awake () {
		// CurrentCarId indexes PoliceCars directly. With no saved key, GetInt returns 0 and the
		// first car is used.
		PoliceCars[PlayerPrefs.GetInt("CurrentCarId")].SetActive(true);
		// One spawn id per mission point; duplicate ids are collapsed in FncStartMissionType2.
		PoliceSpawnPointIds = new int[Missions.Length];
		Target = GameObject.Find("CoM");
		TargetFixedPosition = GameObject.Find("DriverFrontPos");
		// The lookup must come before this deactivation, because GameObject.Find cannot see
		// inactive objects.
		TargetFixedPosition.transform.parent.gameObject.SetActive(false);

		Player = PoliceCars[PlayerPrefs.GetInt("CurrentCarId")];
		FncGetGameObjects();
		FncGetComponents();
		FncEnableDisableGameObjects();
	}


	// Use this for initialization
	private void Start () {
		FncMissionSelect();
		FncUpdateCarSpecs();
		FncSpawnDirectionalArrow();
	}
	
	// Update is called once per frame
	private void Update () {
		FncGetDistance();
	}
		
	private void FncGetGameObjects() {
		EnemyVehiclesParent = GameObject.Find("EnemyVehicles");
		EnemyVehicleTrackParent = GameObject.Find("EnemyVehicleTracks");
		GcObjectSpawnerScript = GetComponent<GcObjectSpawner>();
		Txt_MissionTime = GameObject.Find("Txt_MissionTime").GetComponent<Text>();
		Txt_CopNear = GameObject.Find("Txt_CopNear").GetComponent<Text>();
	}

	private void FncGetComponents() {
		EvpVehicleControllerScript = Player.GetComponent<EVP.VehicleController>();
		EvpVehicleAudioScript = Player.GetComponent<EVP.VehicleAudio>();
		EvpVehicleDamageScript = Player.GetComponent<EVP.VehicleDamage>();
		GameUiScript = GetComponent<GameUi>();
	}

	private void FncEnableDisableGameObjects() {
		Txt_CopNear.text = string.Empty;
	}

	private void FncUpdateCarSpecs() {
		// Armor 0 gives a multiplier of 5, armor 50 gives 2.5 and armor 100 gives 0. Acceleration
		// 10 gives a drive force of 6000 and an engine ratio of 12.6. Handling 50 gives friction 2
		// and overdrive 0.5. Repair 100 gives a repair rate of 0.2.
		EvpVehicleDamageScript.multiplier = 5f - (PlayerPrefs.GetFloat("Car_ArmorValue") / 50) * 2.5f;
		EvpVehicleControllerScript.maxSpeedForward = PlayerPrefs.GetFloat("Car_SpeedValue");
		EvpVehicleControllerScript.maxDriveForce = PlayerPrefs.GetFloat("Car_AccelerationValue") * 600;
		EvpVehicleAudioScript.engine.wheelsToEngineRatio = 13.6f - PlayerPrefs.GetFloat("Car_AccelerationValue")/10;
		EvpVehicleControllerScript.tireFriction = 1f + PlayerPrefs.GetFloat("Car_HandlingValue")/50;
		EvpVehicleControllerScript.steeringOverdrive = PlayerPrefs.GetFloat("Car_HandlingValue")/100;
		EvpVehicleDamageScript.vertexRepairRate = PlayerPrefs.GetFloat("Car_RepairValue")/500;
		 
		// Gear counts by car id: 0 gets 4, 1 to 7 get 5, 8 gets 6 and 9 gets 7, because the last
		// check overrides the one before it. Other ids keep their existing gears.
		if (PlayerPrefs.GetInt("CurrentCarId") == 0) {
			EvpVehicleAudioScript.engine.gears = 4;
		}		
		if (PlayerPrefs.GetInt("CurrentCarId") > 0 && PlayerPrefs.GetInt("CurrentCarId") < 5) {
			EvpVehicleAudioScript.engine.gears = 5;
		}		
		if (PlayerPrefs.GetInt("CurrentCarId") > 4 && PlayerPrefs.GetInt("CurrentCarId") < 8) {
			EvpVehicleAudioScript.engine.gears = 5;
		}		
		if (PlayerPrefs.GetInt("CurrentCarId") == 8 || PlayerPrefs.GetInt("CurrentCarId") == 9) {
			EvpVehicleAudioScript.engine.gears = 6;
		}	
		if (PlayerPrefs.GetInt("CurrentCarId") == 9) {
			EvpVehicleAudioScript.engine.gears = 7;
		}
	}

	private void FncMissionSelect() {
		Int_MissionStart = Random.Range(0, Missions.Length);
		Int_MissionEnd = Random.Range(0, Missions.Length);
		// Decrementing i rerolls the end point until it differs from the start, so Missions needs
		// at least two entries for the loop to finish.
		for (int i=0; i<1; i++) {
			if (Int_MissionStart == Int_MissionEnd) {
				Int_MissionEnd = Random.Range(0, Missions.Length);
				i--;
			} else {
				for(int j=0; j<Missions.Length; j++) {
					Missions[j].SetActive(false);
				}
				Missions[Int_MissionStart].SetActive(true);
				Flt_DistanceInMissionPoints = Vector3.Distance(Missions[Int_MissionStart].transform.position, Missions[Int_MissionEnd].transform.position); 
				// Time allowed is distance divided by 10 with a floor of 40 seconds. For example,
				// 250 units gives 25, which is raised to 40, and 600 units gives 60.
				MissionTimeTotal = Flt_DistanceInMissionPoints / 10;
				if (MissionTimeTotal < 40) {
					MissionTimeTotal = 40;  
				}
			}
		}

		// Clears any police spawners and police cars left from the previous mission, since
		// FncMissionCompleted runs this method again.
		GameObject[] PoliceSpawners = GameObject.FindGameObjectsWithTag ("PoliceSpawner");
		if (PoliceSpawners != null && PoliceSpawners.Length > 0) {
			for(int i=0; i<PoliceSpawners.Length; i++) {
				Destroy(PoliceSpawners[i]);
			}
		}

		// This local array shadows the PoliceCars field that holds the player cars, so only tagged
		// scene objects are destroyed.
		GameObject[] PoliceCars = GameObject.FindGameObjectsWithTag ("PoliceCar");
		if (PoliceCars != null && PoliceCars.Length > 0) {
			for(int i=0; i<PoliceCars.Length; i++) {
				Destroy(PoliceCars[i]);
			}
		}
	}

	private void FncGetDistance() {		
		// Distance to the start point is refreshed every frame so that FncMissionStart can detect
		// arrival.
		Flt_DistanceToMission = Vector3.Distance(Player.transform.position, Missions[Int_MissionStart].transform.position);
		FncMissionStart();
		switch (Int_MissionType) {
			case 1:
				Flt_DistanceToTarget = Vector3.Distance(Player.transform.position, Missions[Int_MissionEnd].transform.position);
				if (!isGamePaused) {
					// Type 1 keeps counting down before the mission starts; Start methods reset
					// it.
					MissionTimeRemaining -= Time.deltaTime;
				}
				if (MissionStarted == true) {
					if (MissionTimeRemaining <= 0) {
						Txt_MissionTime.text = string.Empty;
						GameObject.Find("Pnl_MissionComplete").transform.Find("Txt_Label").GetComponent<Text>().text = "Mission Failed";
						FncMissionFailed();	
					} else {
						Txt_MissionTime.text = ((int) MissionTimeRemaining).ToString();
					}
				}
				FncMissionStart();			
				// Arrival needs the player within 3 units and the end point active. FncMissionEnd
				// also requires a speed under 3, so the player has to stop.
				if (Flt_DistanceToTarget < 3 && Missions[Int_MissionEnd].activeInHierarchy == true) {
					Txt_MissionTime.text = string.Empty;
					GameObject.Find("Pnl_MissionComplete").transform.Find("Txt_Label").GetComponent<Text>().text = "Mission Completed";
					FncMissionEnd();
				}
				break;
			case 2:
				Flt_DistanceToTarget = Vector3.Distance(Player.transform.position, Missions[Int_MissionEnd].transform.position);
				// For type 2 the timer only runs once the mission has started.
				if (MissionStarted == true ) {
					if (!isGamePaused) {
						MissionTimeRemaining -= Time.deltaTime;
					}
					if (MissionTimeRemaining <= 0) {
						Txt_MissionTime.text = string.Empty;
						GameObject.Find("Pnl_MissionComplete").transform.Find("Txt_Label").GetComponent<Text>().text = "Mission Failed";
						FncMissionFailed();	
					} else {
						Txt_MissionTime.text = ((int) MissionTimeRemaining).ToString();
					}	
				}
				FncMissionStart();
				// If any police car is present, the nearest one must be more than 80 units away.
				// Otherwise a warning shows and is cleared one second later.
				if (Flt_DistanceToTarget < 3 && Missions[Int_MissionEnd].activeInHierarchy == true) {
					if (GameObject.FindGameObjectWithTag ("PoliceCar") != null) {
						// The nearest object tagged PoliceCar decides.
						if (GameObject.FindGameObjectsWithTag("PoliceCar").Min(p => Vector3.Distance(Player.transform.position, p.transform.position)) > 80) {
							Txt_MissionTime.text = string.Empty;
							Txt_CopNear.text = string.Empty;
							GameObject.Find("Pnl_MissionComplete").transform.Find("Txt_Label").GetComponent<Text>().text = "Mission Completed";
							FncMissionEnd();
						} else {
							Txt_CopNear.text = ("Loose the cop");
							Invoke("HideTxtCopNear", 1f);
						}
					} else {
						Txt_MissionTime.text = string.Empty;
						Txt_CopNear.text = string.Empty;
						GameObject.Find("Pnl_MissionComplete").transform.Find("Txt_Label").GetComponent<Text>().text = "Mission Completed";
						FncMissionEnd();
					}
				} 
				break;
			case 3:
				// The target is the enemy vehicle picked in FncStartMissionType3, so that method
				// must run before a type 3 frame.
				Flt_DistanceToTarget = Vector3.Distance(Player.transform.position, EnemyVehicle.position);
				if (MissionStarted == true) {
					if (!isGamePaused) {
						MissionTimeRemaining -= Time.deltaTime;
					}
					if (MissionTimeRemaining <= 0) {
						Txt_MissionTime.text = string.Empty;
						GameObject.Find("Pnl_MissionComplete").transform.Find("Txt_Label").GetComponent<Text>().text = "Mission Failed";
						FncMissionFailed();	
					} else {
						Txt_MissionTime.text = ((int) MissionTimeRemaining).ToString();
					}

				}
				FncMissionStart();
				// Success needs the player within 5 units, the enemy slower than 2 and flagged
				// destroyed through FncEnemyVehicleDestroyed. The enemy is then frozen in place.
				if (Flt_DistanceToTarget < 5) {
					if(EnemyVehicle.GetComponent<Rigidbody>().velocity.magnitude < 2 && EnemyVehicleDestroyed == true) {
						Txt_MissionTime.text = string.Empty;
						GameObject.Find("Pnl_MissionComplete").transform.Find("Txt_Label").GetComponent<Text>().text = "Mission Completed";
						EnemyVehicle.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
						FncMissionEnd();
					}
				}
				break;
		}
	}

	private void FncMissionStart() {
		// Requires the player within 3 units of an active start point, below speed 3, with no
		// mission running. The car is then frozen and GameUi takes over to let the player choose a
		// mission.
		if (Flt_DistanceToMission < 3 && MissionStarted == false && Missions[Int_MissionStart].activeInHierarchy == true) {
			if (Player.GetComponent<Rigidbody>().velocity.magnitude < 3) {
				Player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
				GameUiScript.FncSelectMission();
			}
		}
	}

	private void FncMissionEnd() {
		if (MissionStarted == true) {
			// If the player is still moving, nothing changes, and the next frame tries again while
			// the player remains at the target.
			if (Player.GetComponent<Rigidbody>().velocity.magnitude < 3) {
				
				MissionStarted = false;
				Missions[Int_MissionEnd].SetActive(false);
				// The remaining time is truncated to whole seconds before it is passed to GameUi.
				GameUiScript.FncTimeRemaining((int) MissionTimeRemaining);
				GameUiScript.FncMissionComplete();
				Player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
			}
		}
	}

	/// <summary>
	/// Failure ends the mission regardless of speed. The caller sets the shared panel label to tell
	/// failure from success.
	/// </summary>
	private void FncMissionFailed() {
		if (MissionStarted == true) {
			MissionStarted = false;
			Missions[Int_MissionEnd].SetActive(false);
			GameUiScript.FncMissionComplete();
			Player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
		}
	}
		
	/// <summary>
	/// Resumes a failed mission with a fresh 30 seconds, unfreezes the car and shows the end point
	/// again. It also resets banners and preloads another interstitial.
	/// </summary>
	public void FncSaveMe() {
		IAS_Manager.Instance.ResetMainBanners();
		AdmobAd.Instance().LoadInterstitialAd(true);
		MissionStarted = true;
		Player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		MissionTimeRemaining = 30f;
		Missions[Int_MissionEnd].SetActive(true);
	}

	/// <summary>
	/// Swaps the active marker from the start point to the end point.
	/// </summary>
	public void FncPreStartMis1() {
		Missions[Int_MissionStart].SetActive(false);
		Missions[Int_MissionEnd].SetActive(true);
	}

	public void FncStartMissionType1 () {
		MissionTimeRemaining = MissionTimeTotal;
		MissionStarted = true;
		DirectionalArrowScript.FncFindTarget();
	}

	public void FncStartMissionType2 () {
		MissionTimeRemaining = MissionTimeTotal;
		MissionStarted = true;
		//traffic police

		for (int i=0; i<PoliceSpawnPointIds.Length; i++) {
			PoliceSpawnPointIds[i] = Random.Range(0, Missions.Length);
			if (PoliceSpawnPointIds[i] == Int_MissionStart || PoliceSpawnPointIds[i] == Int_MissionEnd) {
				i--;
			}
		}
		// Duplicates are collapsed. For example, with start 0 and end 1, the ids {2,3,2,4,3}
		// become {2,3,4} and give three spawners.
		int[] distinctPoliceSpawnPointIds = PoliceSpawnPointIds.Distinct().ToArray();

		PoliceSpawnPoints = new GameObject[distinctPoliceSpawnPointIds.Length];
		for (int i=0; i<distinctPoliceSpawnPointIds.Length; i++) {
			PoliceSpawnPoints[i] = Missions[distinctPoliceSpawnPointIds[i]];
			// Each spawner is placed 1 unit above its mission point.
			Instantiate(PoliceCarSpawner, PoliceSpawnPoints[i].transform.position + new Vector3 (0, 1 ,0), Quaternion.identity);
		}

		GcObjectSpawnerScript.FncSpawnMission2Police(true);
		DirectionalArrowScript.FncFindTarget();
	}

	public void FncEndMissionType2() {
		// The enemy vehicle and its track are set by FncStartMissionType3, so this method needs
		// that one to have run first.
		EnemyVehicle.gameObject.SetActive(false);
		EnemyVehicleTrack.gameObject.SetActive(false);
	}

	public void FncStartMissionType3 () {
		// Picks a random group and then a random vehicle inside it. The track is taken from the
		// same child index, so both parents must list their groups in the same order.
		Int_Parent = Random.Range(0, EnemyVehiclesParent.transform.childCount);
		Int_ChildVehicle = Random.Range(0, EnemyVehiclesParent.transform.GetChild(Int_Parent).transform.childCount);
	
		EnemyVehicleTrack = EnemyVehicleTrackParent.transform.GetChild(Int_Parent);
		EnemyVehicleTrack.gameObject.SetActive(true);

		Debug.Log("Vehicle Track: "+EnemyVehicleTrack.name);
		EnemyVehicle = EnemyVehiclesParent.transform.GetChild(Int_Parent).GetChild(Int_ChildVehicle);
		EnemyVehicle.gameObject.SetActive(true);
		Flt_DistanceInMissionPoints = Vector3.Distance(Missions[Int_MissionStart].transform.position, EnemyVehicle.position); 
		// Time allowed is distance divided by 6 with a floor of 100 seconds. For example, 900
		// units gives 150, and 300 units gives 50, which is raised to 100.
		MissionTimeTotal = Flt_DistanceInMissionPoints / 6;
		if (MissionTimeTotal < 100) {
			MissionTimeTotal = 100;  
			MissionTimeRemaining = MissionTimeTotal;
		} else {
			MissionTimeRemaining = MissionTimeTotal;
		}
		MissionStarted = true;
		Missions[Int_MissionStart].SetActive(false);
		DirectionalArrowScript.FncFindTarget();
	}

	/// <summary>
	/// FncGetDistance has no case for 4, so with this type only FncMissionStart runs each frame.
	/// </summary>
	public void FncStartMissionType4 () {
		MissionTimeRemaining = MissionTimeTotal;
		MissionStarted = true;
		Missions[Int_MissionStart].SetActive(false);
		Missions[Int_MissionEnd].SetActive(true);
		DirectionalArrowScript.FncFindTarget();
	}

	/// <summary>
	/// Picks new points, which also destroys the police from the last mission, then points the
	/// arrow at the new target.
	/// </summary>
	public void FncMissionCompleted() {
		FncMissionSelect();
		DirectionalArrowScript.FncFindTarget();
	}

	public void FncEnemyVehicleDestroyed (bool isDestroyed) {
		EnemyVehicleDestroyed = isDestroyed;
	}

	private void FncSpawnDirectionalArrow () {	
		// The arrow spawns at the player's pose, and its script is cached so the mission start
		// methods can retarget it.
		GameObject SpawnedArrow = Instantiate(DirectionalArrow, Player.transform.position, Player.transform.rotation) as GameObject;
		DirectionalArrowScript = SpawnedArrow.GetComponent<DirectionalArrow>();
	}

	/// <summary>
	/// Called by name through Invoke in the type 2 branch.
	/// </summary>
	private void HideTxtCopNear() {
		Txt_CopNear.text = string.Empty;
	}
}
