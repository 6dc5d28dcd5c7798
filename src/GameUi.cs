/*
 * Runs the gameplay HUD. Awake finds the panels, buttons and texts by name and hides the ones that
 * start closed, and Start gets the tagged player and its vehicle scripts. After that, scene
 * buttons call FncBtnPress or the hold-input methods, which pass the input on to those scripts.
 * Missions move through FncSelectMission, a mission button, FncMissionComplete and Btn_Continue,
 * and SceneManager's static Int_MissionType records which mission is running so later steps know
 * which civilian and prize apply. The money text is always refreshed from the CurrentMoney
 * PlayerPrefs value rather than kept in a field. Pause, the quit prompt and the Save Me video
 * share PauseGamePlay and the AdColony callbacks set in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using EVP;

public class GameUi : MonoBehaviour 
{
	VehicleStandardInput VehicleStandardInputScript;
	VehicleDamage VehicleDamageScript;
	VehicleNitro VehicleNitroScript;
	SceneManager SceneManagerScript;
	GcObjectSpawner GcObjectSpawnerScript;

	Button Btn_MissionType1;
	Button Btn_MissionType2;
	Button Btn_SaveMe;
	
	Slider Slider_EnemyCarHealth;

	Text Txt_Money;
	Text Txt_PopupMoney;
	Text Txt_MissionTime;

	Text Txt_MissionPrizeValue;
	Text Txt_TimeRemainingValue;
	Text Txt_TotalMoneyEarnedValue; 

	GameObject Player;
	GameObject Pnl_SelectMission;
	GameObject Pnl_MissionComplete;
	GameObject Pnl_Pause;
	GameObject Pnl_Quit;
	GameObject Pnl_AdvertLoading;

	float SteerMobileTemp; 
	float ForwardMobileTemp;
	float CarDamage; 
	float DamageRecieved;
	float PlayerVelocity;

	int MoneySpentOnRepair;
	int MissionTimeRemaining;

	bool BtnRaceTrue;
	bool BtnReverseTrue;
	bool BtnLeftTrue;
	bool BtnRightTrue;
	bool BtnRepairTrue;
	bool SirenState;

	void Awake()
	{
		// AdColony callbacks and UI lookups are wired only in the gameplay scene; Update does its
		// work only there, and the button handlers assume these fields are set.
		if(Application.loadedLevelName == "S1_GamePlay")
		{
			AdColony.OnVideoFinished = OnVideoFinished;
			AdColony.OnV4VCResult = OnV4VCResult;
			AwakeGetGameObjects();
			AwakeEnableDisableGameObjects();
		}
	}

	/// <summary>
	/// GameObject.Find returns only active objects, so these lookups must run before
	/// AwakeEnableDisableGameObjects deactivates the pause, quit, popup and loading panels; looking
	/// them up by name after that would give null.
	/// </summary>
	void AwakeGetGameObjects()
	{
		Pnl_SelectMission = GameObject.Find("Pnl_SelectMission");
		Pnl_MissionComplete = GameObject.Find("Pnl_MissionComplete");
		Pnl_Pause = GameObject.Find("Pnl_Pause");
		Pnl_Quit = GameObject.Find("Pnl_Quit");
		Pnl_AdvertLoading = GameObject.Find("Pnl_AdvertLoading");
				
		Btn_MissionType1 = GameObject.Find("Btn_MissionType1").GetComponent<Button>();
		Btn_MissionType2 = GameObject.Find("Btn_MissionType2").GetComponent<Button>();
		Btn_SaveMe = GameObject.Find("Btn_SaveMe").GetComponent<Button>();
		
		Slider_EnemyCarHealth = GameObject.Find("Slider_EnemyCarHealth").GetComponent<Slider>();
		
		Txt_Money = GameObject.Find("Txt_Money").GetComponent<Text>();
		Txt_PopupMoney = GameObject.Find("Txt_PopupMoney").GetComponent<Text>();
		Txt_MissionTime = GameObject.Find("Txt_MissionTime").GetComponent<Text>();
		
		Txt_MissionPrizeValue = GameObject.Find("Txt_MissionPrizeValue").GetComponent<Text>();
		Txt_TimeRemainingValue = GameObject.Find("Txt_TimeRemainingValue").GetComponent <Text>();
		Txt_TotalMoneyEarnedValue = GameObject.Find("Txt_TotalMoneyEarnedValue").GetComponent<Text>();

	}

	void AwakeEnableDisableGameObjects()
	{
		Pnl_Pause.SetActive(false);
		Pnl_Quit.SetActive(false);
		// The parent Image of Pnl_SelectMission is the backdrop behind both the mission selection
		// and mission completion panels: it is enabled whenever either panel opens and disabled
		// whenever either closes.
		Pnl_SelectMission.transform.parent.GetComponent<Image>().enabled=false;
		Txt_PopupMoney.gameObject.SetActive(false);
		Slider_EnemyCarHealth.value = 0f;
		Slider_EnemyCarHealth.gameObject.SetActive(false);
		Txt_MissionTime.text = string.Empty;
		Btn_SaveMe.transform.FindChild("Txt_AdColony").GetComponent<Text>().text = string.Empty;
		Pnl_AdvertLoading.SetActive(false);
	}

#pragma warning disable 1418
	// Use this for initialization
	void Start () 
	{
		// This runs on every Start, before the scene check, so the ad zones are configured in any
		// scene that has this component; PlayV4VCAd repeats the same call when no video is
		// available.
		AdColony.Configure(
			"1.0.1",
			"YOUR_ADCOLONY_APP_ID",		
			new string[] {"YOUR_ADCOLONY_ZONE_ID_1",
				"YOUR_ADCOLONY_ZONE_ID_2"});

		AdmobAd.Instance().LoadInterstitialAd(true);

		if(Application.loadedLevelName == "S1_GamePlay")
		{
			if(GoogleAnalytics.Instance)
			{
				GoogleAnalytics.Instance.LogScreen("Scene 1");
			}

			Player = GameObject.FindGameObjectWithTag("Player");


			StartGetComponents();
			Txt_Money.text = PlayerPrefs.GetInt("CurrentMoney").ToString();
		}
	}
#pragma warning restore 1418

	/// <summary>
	/// The player object must carry the vehicle input, damage and nitro components, and this same
	/// GameObject must carry SceneManager and GcObjectSpawner; otherwise the handlers that use
	/// these fields will fail.
	/// </summary>
	void StartGetComponents()
	{
		VehicleStandardInputScript = Player.GetComponent<VehicleStandardInput>();
		VehicleDamageScript = Player.GetComponent<VehicleDamage>();
		VehicleNitroScript = Player.GetComponent<VehicleNitro>();
		SceneManagerScript = GetComponent<SceneManager>();
		GcObjectSpawnerScript = GetComponent<GcObjectSpawner>();
	}

	// Update is called once per frame
	void Update () 
	{
		// Outside the gameplay scene Awake looked up none of the fields used below.
		if(Application.loadedLevelName != "S1_GamePlay")
		{
			return;
		}
		// Escape toggles the quit prompt and the pause together; Btn_No closes the prompt the same
		// way, and Btn_Yes quits.
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(Pnl_Quit.activeInHierarchy == true)
			{
				Pnl_Quit.SetActive(false);
				PauseGamePlay(false);
			}
			else
			{
				Pnl_Quit.SetActive(true);
				PauseGamePlay(true);
			}
		}
		if(Txt_PopupMoney.gameObject.activeInHierarchy == true)
		{
			var distance = Vector3.Distance(Txt_PopupMoney.gameObject.transform.position, Txt_Money.gameObject.transform.position);
			// The popup is animated toward the money counter; once it comes within 50 units it is
			// hidden and the counter is reread from PlayerPrefs, so the shown total updates only
			// when the popup arrives.
			if(distance < 50)
			{
				Txt_PopupMoney.gameObject.SetActive(false);
				Txt_Money.text = PlayerPrefs.GetInt("CurrentMoney").ToString();
			}
		}
	}

	public void FncBtnPress(Button btnName)
	{
		// Cases match the clicked button's GameObject name, so renaming a button in the scene
		// leaves its case unreached without any error.
		switch(btnName.name)
		{
		case "Btn_MainMenu":
			GameObject.Find("Pnl_Fader").GetComponent<SceneFader>().FncEndScene("S0_MainMenu");
			// PauseGamePlay may have paused this source, so it is resumed and re-enabled before
			// the scene fades out.
			GameObject.FindGameObjectWithTag("GameAudio").GetComponent<AudioSource>().UnPause();
			GameObject.FindGameObjectWithTag("GameAudio").GetComponent<AudioSource>().enabled = true;
			break;
		case "Btn_Pause":
			Pnl_Pause.SetActive(true);
			PauseGamePlay(true);	
			break;
		case "Btn_Resume":
			Pnl_Pause.SetActive(false);
			PauseGamePlay(false);
			AdmobAd.Instance().LoadInterstitialAd(true);
			break;
		case "Btn_Garage":
			GameObject.Find("Pnl_Fader").GetComponent<SceneFader>().FncEndScene("S0_SelectLevel");
			GameObject.FindGameObjectWithTag("GameAudio").GetComponent<AudioSource>().UnPause();
			GameObject.FindGameObjectWithTag("GameAudio").GetComponent<AudioSource>().enabled = true;
			break;
		case "Btn_ResetVehicle":
			VehicleStandardInputScript.FncBtnPressSet(btnName.name);
			break;
		case "Btn_Repair":
			break;
		case "Btn_MoreGames":
			Application.OpenURL("https://play.google.com/store/apps/developer?id=EVRATRO.COM");
			break;
		case "Btn_Siren":
			// The flag starts false and flips on each press; only the flipped value is passed to
			// the player's Siren, and the siren's own state is never read.
			SirenState = !SirenState;
			if(SirenState == true)
			{
				Player.GetComponentInChildren<Siren>().FncSirenState(true);
			}
			else if(SirenState == false)
			{
				Player.GetComponentInChildren<Siren>().FncSirenState(false);
			}
			break;
		case "Btn_SaveMe":
			if(GoogleAnalytics.Instance)
			{
				GoogleAnalytics.Instance.LogScreen("Save Me");
			}
			// The first zone's video is shown with no popup before or after it; the result comes
			// back through OnVideoFinished.
			PlayV4VCAd("YOUR_ADCOLONY_ZONE_ID_1", false, false);
			AdmobAd.Instance().LoadInterstitialAd(true);
			break;
		case "Btn_Yes":
			Application.Quit();
			break;
		case "Btn_No":
			Pnl_Quit.SetActive(false);
			PauseGamePlay(false);
			break;
		case "Btn_RateUs":
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.evratro.LimousineTaxiDriving3DSimulation");
			break;
		case "Btn_MissionType1":
			if(GoogleAnalytics.Instance){
				GoogleAnalytics.Instance.LogScreen("Mission 1");
			}

			// Missions 1 and 2 take the same steps and differ only in the spawner call and the
			// stored type. The true call creates the civilian that FncMissionComplete and
			// Btn_Continue later move with the false call.
			Pnl_SelectMission.transform.parent.GetComponent<Image>().enabled=false;
			Pnl_SelectMission.GetComponent<Animator>().SetBool("Open", false);
			SceneManagerScript.FncPreStartMis1();
			GcObjectSpawnerScript.FncSpawnMission1(true);
			SceneManager.Int_MissionType = 1;
			break;					  
		case "Btn_MissionType2":
			if(GoogleAnalytics.Instance){
				GoogleAnalytics.Instance.LogScreen("Mission 2");
			}
			Pnl_SelectMission.transform.parent.GetComponent<Image>().enabled=false;
			Pnl_SelectMission.GetComponent<Animator>().SetBool("Open", false);
			SceneManagerScript.FncPreStartMis1();
			GcObjectSpawnerScript.FncSpawnMission2(true);
			SceneManager.Int_MissionType = 2;
			break;
		case "Btn_MissionType3":
			if(GoogleAnalytics.Instance){
				GoogleAnalytics.Instance.LogScreen("Mission 3");
			}
			// Every player car gets its siren switched on except the three cars named here.
			if(Player.name != "PoliceCar_06" && Player.name != "PoliceCar_07" && Player.name != "PoliceCar_08")
			{
				Player.GetComponentInChildren<Siren>().FncSirenState(true);
			}
			Pnl_SelectMission.transform.parent.GetComponent<Image>().enabled=false;
			Pnl_SelectMission.GetComponent<Animator>().SetBool("Open", false);
			// Setting None clears every constraint, including the FreezePosition that
			// PauseGamePlay sets.
			Player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
			SceneManagerScript.FncEnemyVehicleDestroyed(false);
			Slider_EnemyCarHealth.value = 0f;
			Slider_EnemyCarHealth.gameObject.SetActive(true);
			SceneManagerScript.FncStartMissionType3();
			SceneManager.Int_MissionType = 3;
			break;
		case "Btn_Continue":
			IAS_Manager.Instance.ResetMainBanners();
			AdmobAd.Instance().LoadInterstitialAd(true);
			Pnl_SelectMission.transform.parent.GetComponent<Image>().enabled=false;
			Pnl_MissionComplete.transform.parent.GetComponent<Animator>().SetBool("Open", false);
			SceneManagerScript.FncMissionCompleted();
			Player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
			// Only missions 1 and 2 have a civilian to move back beside the player; mission 3
			// skips this step.
			if(SceneManager.Int_MissionType == 1)
			{
				GcObjectSpawnerScript.FncSpawnMission1(false);
			}
			if(SceneManager.Int_MissionType == 2)
			{
				GcObjectSpawnerScript.FncSpawnMission2(false);
			}
			break;
		}
	}

	public void FncBtnRaceValue(bool boolValue)
	{
		VehicleStandardInputScript.FncBoolRace(boolValue);
	}

	/// <summary>
	/// Reverse is also passed to the nitro script.
	/// </summary>
	public void FncBtnReverseValue(bool boolValue)
	{
		VehicleStandardInputScript.FncBoolReverse(boolValue);
		VehicleNitroScript.FncBoolReverse(boolValue);
	}

	public void FncBtnLeftValue(bool boolValue)
	{
		VehicleStandardInputScript.FncBoolLeft(boolValue);
	}

	public void FncBtnRightValue(bool boolValue)
	{
		VehicleStandardInputScript.FncBoolRight(boolValue);
	}
	
	public void FncBtnNitroValue(bool boolValue)
	{
		VehicleNitroScript.FncBoolNitro(boolValue);
	}
	public void FncIncreaseMoney()
	{
		// The popup starts again at its parent's origin each time and shows
		// SpawnObjects[0].MoneyPerObject, the same amount GcObjectSpawner.FncIncreaseMoney adds to
		// the stored total.
		Txt_PopupMoney.gameObject.transform.localPosition = new Vector3(0, 0, 0);
		Txt_PopupMoney.gameObject.SetActive(true);
		Txt_PopupMoney.text = GcObjectSpawnerScript.SpawnObjects[0].MoneyPerObject.ToString();
		Txt_PopupMoney.gameObject.GetComponent<Animator>().Play(0);
	}

	public void FncDamage(float damage)
	{
	}

	public void FncRepair(bool repaired)
	{
	}

	public void FncSelectMission()
	{
		AdmobAd.Instance().LoadInterstitialAd(true);

		Pnl_SelectMission.transform.parent.GetComponent<Image>().enabled=true;
		Pnl_SelectMission.GetComponent<Animator>().SetBool("Open", true);
		// Mission 2 is locked below a car level of 0.42: 0.41 disables the button and 0.42 enables
		// it. A missing key reads as 0, so mission 2 starts locked.
		if(PlayerPrefs.GetFloat("CurrentCarLevel") < 0.42f)
		{
			Btn_MissionType2.interactable = false;
		}
		else if(PlayerPrefs.GetFloat("CurrentCarLevel") >= 0.42f)
		{
			Btn_MissionType2.interactable = true;
		}
	}

	public void FncMissionComplete()
	{
		Pnl_AdvertLoading.SetActive(true);
		// Invoke looks up the method by its name string, so renaming InvokeShowAd silently stops
		// the ad and leaves the loading panel showing.
		Invoke("InvokeShowAd" ,1f);

		Pnl_SelectMission.transform.parent.GetComponent<Image>().enabled=true;
		Pnl_MissionComplete.transform.parent.GetComponent<Animator>().SetBool("Open", true);

		if(Slider_EnemyCarHealth.gameObject.activeInHierarchy == true)
		{
			Slider_EnemyCarHealth.gameObject.SetActive(false);
		}

		// The text of the panel's Txt_Label decides the outcome. Any text other than the three
		// handled here leaves the prize fields and the Save Me button as they were.
		if(Pnl_MissionComplete.transform.FindChild("Txt_Label").GetComponent<Text>().text == "Mission Completed")
		{
			if(GoogleAnalytics.Instance){
				GoogleAnalytics.Instance.LogScreen("Mission Completed");
			}
			
			// Prizes are 2000, 4000 and 6000 for mission types 1, 2 and 3.
			if(SceneManager.Int_MissionType == 1)
			{
				GcObjectSpawnerScript.FncSpawnMission1(false);
				Txt_MissionPrizeValue.text = 2000.ToString();
			}
			if(SceneManager.Int_MissionType == 2)
			{
				GcObjectSpawnerScript.FncSpawnMission2(false);
				Txt_MissionPrizeValue.text = 4000.ToString();
			}
			if(SceneManager.Int_MissionType == 3)
			{
				Txt_MissionPrizeValue.text = 6000.ToString();
			}

			// MissionTimeRemaining comes from the last FncTimeRemaining call and is 0 if none was
			// made. For example, 15 gives "15 x 200 = 3000", and with mission 2 the total is 4000
			// + 3000 = 7000.
			Txt_TimeRemainingValue.text = MissionTimeRemaining + " x " + 200 + " = " + (MissionTimeRemaining * 200).ToString();

			// The prize is parsed back from its text, so if Int_MissionType is not 1 to 3,
			// whatever that text already held is added.
			var totalMoney = int.Parse(Txt_MissionPrizeValue.text) + (MissionTimeRemaining * 200);

			Txt_TotalMoneyEarnedValue.text = totalMoney.ToString();
			PlayerPrefs.SetInt("CurrentMoney", PlayerPrefs.GetInt("CurrentMoney") + totalMoney);

			Txt_Money.text = PlayerPrefs.GetInt("CurrentMoney").ToString();
			Btn_SaveMe.gameObject.SetActive(false);

		}
		// Both failure labels zero the reward fields and offer Save Me; no money is added.
		if(Pnl_MissionComplete.transform.FindChild("Txt_Label").GetComponent<Text>().text == "Mission Failed" ||
		   Pnl_MissionComplete.transform.FindChild("Txt_Label").GetComponent<Text>().text == "Vehicle Damaged")
		{
			if(GoogleAnalytics.Instance){
				GoogleAnalytics.Instance.LogScreen("Mission Failed");
			}
			Txt_MissionPrizeValue.text = "0";
			Txt_TimeRemainingValue.text = "0";
			Txt_TotalMoneyEarnedValue.text = "0";
			Btn_SaveMe.gameObject.SetActive(true);
			Btn_SaveMe.transform.FindChild("Txt_AdColony").GetComponent<Text>().text = string.Empty;
		}
	}

	public void FncTimeRemaining(int timeRemaining)
	{
		MissionTimeRemaining = timeRemaining;
	}

	public void FncRefreshMoney()
	{
		BtnRepairTrue = false;
	}

	public void FncSirenState(bool sirenState)
	{

	}

	void PauseGamePlay(bool gamePauseState)
	{
		// GameAudio sources are paused so they keep their playback position. Every other source is
		// disabled and then re-enabled on resume.
		AudioSource[] _Audio = FindObjectsOfType<AudioSource>();

		if(gamePauseState == true)
		{
			SceneManager.isGamePaused = true;
			for(int i=0; i<_Audio.Length; i++)
			{
				if(_Audio[i].gameObject.tag  == "GameAudio")
				{
					_Audio[i].Pause(); 
				}
				else
				{
					_Audio[i].enabled = false;
				}
			}
			PlayerVelocity = Player.GetComponent<Rigidbody>().velocity.magnitude;
			// Freezing the position holds the player in place while paused; resuming clears all
			// constraints.
			Player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;
		}
		else
		{
			SceneManager.isGamePaused = false;
			for(int i=0; i<_Audio.Length; i++)
			{
				if(_Audio[i].gameObject.tag  == "GameAudio")
				{
					_Audio[i].UnPause(); 
				}
				else
				{
					_Audio[i].enabled = true;
				}
			}
			Player.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		}
	}

	public void PlayV4VCAd(string zoneID, bool prePopup, bool postPopup)
	{
		// If a video is ready, the status text is cleared and the video is either offered with a
		// popup first or shown directly. Otherwise AdColony is configured again and the button
		// reads "Video Not Available".
		if(AdColony.IsV4VCAvailable(zoneID))
		{
			Btn_SaveMe.transform.FindChild("Txt_AdColony").GetComponent<Text>().text = string.Empty;
			if(prePopup == true)
			{
				AdColony.OfferV4VC(postPopup, zoneID);
			}
			else
			{
				AdColony.ShowV4VC(postPopup, zoneID);
			}
		}
		else
		{
			AdColony.Configure(
				"1.0.1",
				"YOUR_ADCOLONY_APP_ID",		
				new string[] {"YOUR_ADCOLONY_ZONE_ID_1",
					"YOUR_ADCOLONY_ZONE_ID_2"});
			Btn_SaveMe.transform.FindChild("Txt_AdColony").GetComponent<Text>().text = "Video Not Available";
		}
	}

	private void 
	OnV4VCResult(
		// Was the transaction successful?
		bool            success,
		// V4VC currency name
		string          name,
		// Amount of currency awarded
		int             amount)
	{
	}

	private void OnVideoFinished(
		bool 			ad_was_shown)
	{
		// A video that failed or was skipped saves nothing; Save Me stays on offer.
		if(ad_was_shown == false)
		{
			return;
		}
		Btn_SaveMe.transform.FindChild("Txt_AdColony").GetComponent<Text>().text = string.Empty;
		Pnl_SelectMission.transform.parent.GetComponent<Image>().enabled=false;
		Pnl_MissionComplete.transform.parent.GetComponent<Animator>().SetBool("Open", false);
		// Only "Mission Failed" leads to FncSaveMe. After "Vehicle Damaged" the video still closes
		// the panels but saves nothing.
		if(Pnl_MissionComplete.transform.FindChild("Txt_Label").GetComponent<Text>().text == "Mission Failed")
		{
			SceneManagerScript.FncSaveMe();
		}
	}



	void InvokeShowAd()
	{
		// This is called one second after FncMissionComplete, through Invoke; it shows the
		// interstitial and hides the loading panel.
		AdmobAd.Instance().ShowInterstitialAd();
		AdmobAd.Instance().LoadInterstitialAd(true);
		AdmobAd.Instance().LoadInterstitialAd(true);
		Pnl_AdvertLoading.SetActive(false);
		AdmobAd.Instance().LoadInterstitialAd(true);

	}

	void InvokeHideAdvertLoadingScreen()
	{
		Pnl_AdvertLoading.SetActive(false);

	}
}
