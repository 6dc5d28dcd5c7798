using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

// The engine stand-in and the scripts keep static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the program afresh at the main menu with nothing saved, and drives it through the start's commands.
public abstract class GameTest
{
	protected GameTest()
	{
		PlayerPrefs.DeleteAll();
		SceneManager.Int_MissionType = 0;
		SceneManager.isGamePaused = false;
		Screen.sleepTimeout = 0;
		Application.HasQuit = false;
		AdColony.Configure("", "", new string[0]);
		AdmobAd.Instance().InterstitialLoaded = false;
		Host.Start();
	}

	protected static string Run(params string[] commands)
	{
		return string.Concat(commands.Select(Host.Run));
	}

	// Opens a scene as the start's load does; setup runs on the built scene before its first frame.
	protected static void Load(string scene, Action setup = null)
	{
		Engine.Load(scene);
		setup?.Invoke();
		Engine.Step(Host.FrameTime);
	}

	protected static void Play(Action setup = null)
	{
		Load("S1_GamePlay", setup);
	}

	// The three markers, 600 apart in the scene, moved to be side apart.
	protected static Action Side(float side)
	{
		return () => Array.ForEach(Manager.Missions, m => m.transform.position = m.transform.position * (side / 600));
	}

	// Arrives at the start marker, takes the mission and waits until the civilian is aboard.
	protected static void Board(int missionType)
	{
		Run("drive marker", "click Btn_MissionType" + missionType);
		for(int i=0; i<100 && Object.FindObjectsOfType<HumanScript>().Any(h => h.MissionStart); i++) Run("wait 0.1");
	}

	protected static SceneManager Manager { get { return Object.FindObjectsOfType<SceneManager>()[0]; } }
	protected static GameObject Car { get { return GameObject.FindGameObjectWithTag("Player"); } }
	protected static GameObject[] ActiveMarkers { get { return Manager.Missions.Where(m => m.activeSelf).ToArray(); } }
	protected static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
	protected static string Text(string name) { return Get<Text>(name).text; }
	protected static bool SelectOpen { get { return Get<Animator>("Pnl_SelectMission").GetBool("Open"); } }
	protected static bool CompleteOpen { get { return GameObject.Find("Pnl_MissionComplete").transform.parent.GetComponent<Animator>().GetBool("Open"); } }
	protected static bool SirenOn(GameObject car) { return car.transform.Find("Siren").GetChild(0).gameObject.activeSelf; }

	protected static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", got " + actual);
	}
}
