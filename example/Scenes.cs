// The game's three scenes, built in code with the names, tags, children, components and inspector fields that the
// scripts look up (shared/DESIGN.md), and the play scene's prefabs. Engine.Load builds a scene through Build.
using System.Linq;
using EVP;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	// The object whose UI script takes the scene's button taps (FncBtnPress), as the buttons' OnClick does.
	public static GameObject Ui;

	public static void Build(string scene)
	{
		switch(scene)
		{
			case "S0_MainMenu": MainMenu(); break;
			case "S0_SelectLevel": SelectLevel(); break;
			case "S1_GamePlay": GamePlay(); break;
		}
	}

	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent == null ? null : parent.transform;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static GameObject Buttons(GameObject parent, params string[] names)
	{
		GameObject last = null;
		foreach(string name in names)
		{
			last = Make(name, parent);
			last.AddComponent<Button>();
		}
		return last;
	}

	static Text Label(string name, GameObject parent = null)
	{
		return Make(name, parent).AddComponent<Text>();
	}

	// A panel opened and closed by its Animator's Open bool; it starts closed.
	static GameObject Closed(GameObject panel)
	{
		panel.AddComponent<Animator>().SetBool("Open", false);
		return panel;
	}

	static void Fader()
	{
		GameObject fader = Make("Pnl_Fader");
		fader.AddComponent<Image>();
		fader.AddComponent<SceneFader>();
	}

	static void MainMenu()
	{
		Ui = Make("MainMenuUi");
		Ui.AddComponent<MainMenuUi>();
		Buttons(Make("Pnl_Quit"), "Btn_Yes", "Btn_No");
		Fader();
		Buttons(null, "Btn_Next", "Btn_MoreGames", "Btn_RateUs");
		Make("GoogleAnalytics").AddComponent<GoogleAnalytics>();
	}

	static void SelectLevel()
	{
		Ui = Make("SelectLevelUi");
		Ui.AddComponent<SelectLevelUi>().PoliceCars = Enumerable.Range(1, 4).Select(i => Make("PoliceCar_0" + i)).ToArray();
		CarsFormation formation = Ui.AddComponent<CarsFormation>();
		formation.Base = Make("Base");
		formation.radiusX = 3;
		formation.isCircular = true;
	}

	// A siren whose lights are off and whose sound is paused.
	static void AddSiren(GameObject car)
	{
		GameObject siren = Make("Siren", car, 0, 1.5f, 0);
		siren.AddComponent<Siren>();
		siren.AddComponent<AudioSource>().Pause();
		Make("SirenLights", siren).SetActive(false);
	}

	static GameObject Prefab(string name, string tag = "Untagged")
	{
		GameObject prefab = Make(name);
		prefab.tag = tag;
		return prefab;
	}

	static void GamePlay()
	{
		Ui = Make("GameManager");
		Ui.AddComponent<GameUi>();
		SceneManager manager = Ui.AddComponent<SceneManager>();
		GcObjectSpawner spawner = Ui.AddComponent<GcObjectSpawner>();

		// One car for each CurrentCarId, waiting off the road until SceneManager picks one.
		manager.PoliceCars = new GameObject[10];
		for(int i=0; i<10; i++)
		{
			GameObject car = Make("PoliceCar_" + (i + 1).ToString("00"), null, -100, 0, -100);
			car.tag = "Player";
			car.AddComponent<Rigidbody>();
			car.AddComponent<Collider>();
			car.AddComponent<VehicleController>();
			car.AddComponent<VehicleAudio>();
			car.AddComponent<VehicleDamage>();
			car.AddComponent<VehicleStandardInput>();
			car.AddComponent<VehicleNitro>();
			AddSiren(car);
			Make("CoM", car, 0, 0.5f, 0);
			Make("DriverFrontPos", Make("DriverDoor", car), -1.5f, 0, 0.5f);
			car.SetActive(false);
			manager.PoliceCars[i] = car;
		}
		// Three markers 600 apart.
		manager.Missions = new[] { Make("Mission_01"), Make("Mission_02", null, 600), Make("Mission_03", null, 300, 0, 519.615f) };
		spawner.ObjectSpawnPoints = Enumerable.Range(1, 6).Select(i => Make("SpawnPoint_0" + i, null, i * 80, 0, 200)).ToArray();
		spawner.PoliceCarSpawnPointPos = new Vector3(300, 0, 100);

		// The mission 3 target cars in two groups, each with its track.
		GameObject enemies = Make("EnemyVehicles");
		GameObject tracks = Make("EnemyVehicleTracks");
		for(int i=1; i<=2; i++)
		{
			GameObject group = Make("EnemyGroup_0" + i, enemies);
			for(int j=1; j<=2; j++)
			{
				GameObject enemy = Make("EnemyCar_0" + i + j, group, 200 * i, 0, 300 * j);
				enemy.AddComponent<Rigidbody>();
				enemy.AddComponent<EnemyVehicleDamage>();
				enemy.SetActive(false);
			}
			Make("EnemyTrack_0" + i, tracks).SetActive(false);
		}
		GameObject music = Make("GameAudio");
		music.tag = "GameAudio";
		music.AddComponent<AudioSource>();

		// UI: the mission panels over a backdrop, the other panels, the HUD.
		GameObject backdrop = Make("Backdrop");
		backdrop.AddComponent<Image>();
		Buttons(Closed(Make("Pnl_SelectMission", backdrop)), "Btn_MissionType1", "Btn_MissionType2", "Btn_MissionType3");
		GameObject complete = Make("Pnl_MissionComplete", Closed(Make("MissionCompleteHolder", backdrop)));
		foreach(string name in new[] { "Txt_Label", "Txt_MissionPrizeValue", "Txt_TimeRemainingValue", "Txt_TotalMoneyEarnedValue" })
		{
			Label(name, complete);
		}
		Label("Txt_AdColony", Buttons(complete, "Btn_SaveMe"));
		Buttons(complete, "Btn_Continue");
		Buttons(Make("Pnl_Pause"), "Btn_Resume", "Btn_MainMenu", "Btn_Garage", "Btn_MoreGames", "Btn_RateUs");
		Buttons(Make("Pnl_Quit"), "Btn_Yes", "Btn_No");
		Make("Pnl_AdvertLoading");
		Make("Slider_EnemyCarHealth").AddComponent<Slider>().maxValue = 100;
		Label("Txt_Money");
		Label("Txt_PopupMoney").gameObject.AddComponent<Animator>();
		Label("Txt_MissionTime");
		Label("Txt_CopNear");
		Fader();
		Buttons(null, "Btn_Pause", "Btn_ResetVehicle", "Btn_Repair", "Btn_Siren");

		// Prefabs: built like the rest, then taken out of the scene.
		manager.PoliceCarSpawner = Prefab("PoliceCarSpawner", "PoliceSpawner");
		manager.DirectionalArrow = Prefab("DirectionalArrow");
		manager.DirectionalArrow.AddComponent<DirectionalArrow>();
		GameObject collectible = Prefab("Collectible");
		collectible.AddComponent<Collectible>();
		GameObject civilian = Prefab("Civilian");
		civilian.AddComponent<HumanScript>();
		GameObject police = Prefab("PoliceCar", "PoliceCar");
		AddSiren(police);
		spawner.SpawnObjects = new[] {
			new ObjectsToSpawn { Name = "Collectibles", SpawnObjects = new[] { collectible }, NumberOfObjects = 5 },
			new ObjectsToSpawn { Name = "Civilians", SpawnObjects = new[] { civilian }, NumberOfObjects = 1 },
			new ObjectsToSpawn { Name = "PoliceCars", SpawnObjects = new[] { police }, NumberOfObjects = 1 } };
		foreach(GameObject prefab in new[] { manager.PoliceCarSpawner, manager.DirectionalArrow, collectible, civilian, police })
		{
			Engine.Prefab(prefab);
		}
	}
}
