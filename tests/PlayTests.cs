/*
 * Plays whole sessions through text commands, checking the car tuned from saved preferences,
 * pickups, mission select, the three mission types with their timers and rewards, failure with its
 * second chance, pause and the touch controls. Most tests call Play, then Board or drive to a
 * marker, then read UI texts, saved money or component fields. Setups passed to Play move markers
 * or enemies before the first frame, so the timer rules give exact numbers.
 */
using System.Linq;
using EVP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class PlayTests : GameTest
{
	[Fact]
	public void PlayStartsWithTheSavedCarTunedAndAMissionLaidOut()
	{
		// Each saved stat maps to a field checked below: armor 50 gives damage multiplier 2.5,
		// repair 100 gives repair rate 0.2, acceleration 10 gives 6000 drive force, handling 50
		// gives tire friction 2, and car id 9 loads PoliceCar_10 with 7 gears.
		Run("pref CurrentCarId 9", "pref Car_ArmorValue 50", "pref Car_SpeedValue 120", "pref Car_AccelerationValue 10",
			"pref Car_HandlingValue 50", "pref Car_RepairValue 100", "pref CurrentMoney 1500");
		Play();
		Assert.Equal("PoliceCar_10", Car.name);
		VehicleController controller = Car.GetComponent<VehicleController>();
		VehicleDamage damage = Car.GetComponent<VehicleDamage>();
		VehicleAudio audio = Car.GetComponent<VehicleAudio>();
		Assert.Equal(new[] { 2.5f, 0.2f, 120f, 6000f, 12.6f, 2f, 0.5f }, new[] { damage.multiplier, damage.vertexRepairRate,
			controller.maxSpeedForward, controller.maxDriveForce, audio.engine.wheelsToEngineRatio, controller.tireFriction, controller.steeringOverdrive });
		Assert.Equal(7, audio.engine.gears);
		Assert.Single(ActiveMarkers);
		Assert.Single(Object.FindObjectsOfType<DirectionalArrow>());
		Collectible[] pickups = Object.FindObjectsOfType<Collectible>();
		Assert.Equal(5, pickups.Length);
		Assert.Equal(5, pickups.Select(p => p.transform.parent).Distinct().Count());
		Assert.Equal(5, Object.FindObjectsOfType<GcObjectSpawner>()[0].ObjectSpawnPoints.Count(p => p.activeSelf));
		Assert.Equal("1500", Text("Txt_Money"));
	}

	/// <summary>
	/// Gear counts rise with the car id: 0 gives 4, 4 and 5 give 5, and 8 gives 6.
	/// </summary>
	[Theory]
	[InlineData(0, 4)]
	[InlineData(4, 5)]
	[InlineData(5, 5)]
	[InlineData(8, 6)]
	public void GearsFollowTheCarId(int carId, int gears)
	{
		Run("pref CurrentCarId " + carId);
		Play();
		Assert.Equal(gears, Car.GetComponent<VehicleAudio>().engine.gears);
	}

	[Fact]
	public void CollectingAddsMoneyPerObjectAndRefreshesTheCounter()
	{
		Run("pref CurrentMoney 100");
		Play();
		Run("drive pickup");
		// One pickup is worth 200, so 100 becomes 300 in both the saved value and the counter, and
		// four of the five pickups remain.
		Assert.Equal(300, PlayerPrefs.GetInt("CurrentMoney"));
		Assert.Equal("300", Text("Txt_Money"));
		Assert.Equal(4, Object.FindObjectsOfType<Collectible>().Length);
	}

	[Theory]
	[InlineData("0.41", false)]
	[InlineData("0.42", true)]
	public void ArrivingSlowlyFreezesTheCarAndOpensMissionSelectWithMission2FromLevel042(string level, bool mission2)
	{
		// Mission 2 unlocks at level 0.42 but not at 0.41.
		Run("pref CurrentCarLevel " + level);
		Play();
		Run("drive marker");
		Assert.Equal(RigidbodyConstraints.FreezeAll, Car.GetComponent<Rigidbody>().constraints);
		Assert.True(SelectOpen);
		Assert.Equal(mission2, Get<Button>("Btn_MissionType2").interactable);
	}

	[Fact]
	public void ArrivingAt3OrFasterNeitherOpensMissionSelectNorEndsAMission()
	{
		Play();
		// The trailing 3 is the arrival speed; at that speed neither the start marker nor, once
		// boarded, the end marker reacts.
		Run("drive marker 3");
		Assert.False(SelectOpen);
		Board(1);
		Run("drive marker 3");
		Assert.False(CompleteOpen);
		Assert.Single(ActiveMarkers);
	}

	[Fact]
	public void Mission1CarriesTheCivilianToTheEndForThePrizeAndTimeBonus()
	{
		Run("pref CurrentMoney 1000");
		Play();
		Board(1);
		Assert.Empty(Object.FindObjectsOfType<HumanScript>());
		Assert.Equal(RigidbodyConstraints.None, Car.GetComponent<Rigidbody>().constraints);
		// This layout gives 60 seconds; after boarding and the 10-second wait, 49 remain at 200
		// each for 9800, plus the 2000 prize for 11800, which turns the saved 1000 into 12800.
		Run("wait 10", "drive marker");
		Assert.Equal("Mission Completed", Text("Txt_Label"));
		Assert.Equal("2000", Text("Txt_MissionPrizeValue"));
		Assert.Equal("49 x 200 = 9800", Text("Txt_TimeRemainingValue"));
		Assert.Equal("11800", Text("Txt_TotalMoneyEarnedValue"));
		Assert.Equal(12800, PlayerPrefs.GetInt("CurrentMoney"));
		Assert.False(Object.FindObjectsOfType<HumanScript>().Single().MissionStart);
	}

	[Theory]
	[InlineData(600, "59")]
	[InlineData(200, "39")]
	public void Mission1TimeIsTheDistanceOver10AtLeast40Seconds(float side, string shown)
	{
		// Side sets the trip length: 600 over 10 gives 60 seconds, shown as 59, while 200 over 10
		// gives 20, raised to the 40-second floor and shown as 39.
		Play(Side(side));
		Board(1);
		Run("wait 0.1");
		Assert.Equal(shown, Text("Txt_MissionTime"));
	}

	[Fact]
	public void Mission2SpawnsPoliceAndPays4000WhenNoCopIsNearTheEnd()
	{
		Run("pref CurrentCarLevel 0.5");
		Play();
		Board(2);
		// The police spawner must stand 1 above the marker that is neither active nor under the
		// car.
		GameObject otherMarker = Manager.Missions.Single(m => !m.activeSelf && Vector3.Distance(m.transform.position, Car.transform.position) > 3);
		Near(otherMarker.transform.position + new Vector3(0, 1, 0), GameObject.FindGameObjectsWithTag("PoliceSpawner").Single().transform.position);
		Assert.True(SirenOn(GameObject.FindGameObjectWithTag("PoliceCar")));
		Run("drive marker");
		Assert.Equal("Mission Completed", Text("Txt_Label"));
		Assert.Equal("4000", Text("Txt_MissionPrizeValue"));
	}

	[Fact]
	public void Mission2EndWithACopWithin80SaysLooseTheCopUntilNoneIsLeft()
	{
		Run("pref CurrentCarLevel 0.5");
		Play();
		Board(2);
		GameObject cop = GameObject.FindGameObjectWithTag("PoliceCar");
		// 79 is just inside the 80 radius that holds back completion.
		cop.transform.position = ActiveMarkers[0].transform.position + new Vector3(79, 0, 0);
		Run("drive marker");
		Assert.Equal("Loose the cop", Text("Txt_CopNear"));
		Assert.False(CompleteOpen);
		// The warning clears after 1.2 seconds even while the cop remains, and completion waits
		// until the cop is destroyed.
		Run("wait 1.2");
		Assert.Equal("", Text("Txt_CopNear"));
		Object.Destroy(cop);
		Run("wait 0.1");
		Assert.Equal("Mission Completed", Text("Txt_Label"));
	}

	[Fact]
	public void Mission3WreckingTheTargetAndStoppingBesideItPays6000()
	{
		Play();
		Run("drive marker", "click Btn_MissionType3");
		Assert.True(SirenOn(Car));
		Assert.NotNull(GameObject.Find("EnemyTrack_01") ?? GameObject.Find("EnemyTrack_02"));
		Slider health = Get<Slider>("Slider_EnemyCarHealth");
		// The first ram and stop leaves the health slider at 60 without completing; the second
		// finishes the mission and removes the slider.
		Run("ram 60", "drive target");
		Assert.Equal(60, health.value);
		Assert.False(CompleteOpen);
		Run("ram 60", "drive target");
		Assert.Equal("Mission Completed", Text("Txt_Label"));
		Assert.Equal("6000", Text("Txt_MissionPrizeValue"));
		Assert.Null(GameObject.Find("Slider_EnemyCarHealth"));
	}

	[Theory]
	[InlineData(900, "149")]
	[InlineData(300, "99")]
	public void Mission3TimeIsTheDistanceToTheTargetOver6AtLeast100Seconds(float distance, string shown)
	{
		// All markers are gathered at the origin and every enemy vehicle is placed at (distance,
		// 0, 0), so 900 over 6 gives 150, shown as 149, and 300 over 6 gives 50, raised to the
		// 100-second floor and shown as 99.
		Play(() =>
		{
			Side(0)();
			Transform groups = GameObject.Find("EnemyVehicles").transform;
			for(int i=0; i<groups.childCount; i++)
				for(int j=0; j<groups.GetChild(i).childCount; j++) groups.GetChild(i).GetChild(j).position = new Vector3(distance, 0, 0);
		});
		Run("drive marker", "click Btn_MissionType3");
		Assert.Equal(shown, Text("Txt_MissionTime"));
	}

	[Fact]
	public void ContinueLaysOutANewMissionRetargetsTheArrowAndFreesTheCar()
	{
		Play();
		Board(1);
		Run("drive marker");
		// The car is moved first, so the arrow check proves that it aims from the new place.
		Car.transform.position = new Vector3(-100, 0, -100);
		Run("click Btn_Continue");
		Assert.False(CompleteOpen);
		Assert.Single(ActiveMarkers);
		Assert.Equal(RigidbodyConstraints.None, Car.GetComponent<Rigidbody>().constraints);
		ArrowPointsAt(ActiveMarkers[0].transform);
	}

	[Fact]
	public void TimeOutFailsAndSaveMeGives30MoreSecondsAfterTheVideo()
	{
		Run("pref CurrentMoney 1000");
		// Side(200) gives the 40-second floor, so waiting 40.5 runs out the clock; a failure pays
		// nothing and hides every marker.
		Play(Side(200));
		Board(1);
		Run("wait 40.5");
		Assert.Equal("Mission Failed", Text("Txt_Label"));
		Assert.Equal("0", Text("Txt_TotalMoneyEarnedValue"));
		Assert.Equal(1000, PlayerPrefs.GetInt("CurrentMoney"));
		Assert.Empty(ActiveMarkers);
		// Right after the ad set-up is repeated, the first Save Me reports no video; the second
		// restores a marker, frees the car and adds 30 seconds.
		AdColony.Configure("", "", new string[0]);
		Run("click Btn_SaveMe");
		Assert.Equal("Video Not Available", Text("Txt_AdColony"));
		Run("click Btn_SaveMe");
		Assert.False(CompleteOpen);
		Assert.Single(ActiveMarkers);
		Assert.Equal("29", Text("Txt_MissionTime"));
		Assert.Equal(RigidbodyConstraints.None, Car.GetComponent<Rigidbody>().constraints);
	}

	[Fact]
	public void PauseStopsTheAudioTheCarAndTheMissionTimeUntilResume()
	{
		Play();
		Run("drive marker", "click Btn_MissionType3");
		AudioSource music = Get<AudioSource>("GameAudio");
		AudioSource siren = Car.GetComponentInChildren<AudioSource>();
		Run("click Btn_Pause");
		Assert.True(SceneManager.isGamePaused && music.Paused && !siren.enabled);
		// While paused, driving is refused with this message and the mission time stays the same
		// through five seconds.
		Assert.Equal("the car is held in place\n", Run("drive pickup"));
		string time = Text("Txt_MissionTime");
		Run("wait 5");
		Assert.Equal(time, Text("Txt_MissionTime"));
		Run("click Btn_Resume");
		Assert.Null(GameObject.Find("Pnl_Pause"));
		Assert.True(!SceneManager.isGamePaused && !music.Paused && siren.enabled);
		Assert.Equal("", Run("drive pickup"));
	}

	[Fact]
	public void TouchPedalsResetAndSirenReachTheCar()
	{
		Run("pref Car_AccelerationValue 10");
		Play();
		VehicleStandardInput input = Car.GetComponent<VehicleStandardInput>();
		Run("hold race", "hold left", "hold right", "hold nitro");
		Assert.True(input.Race && input.Left && input.Right && !input.Reverse);
		Assert.Equal(12000, Car.GetComponent<VehicleController>().maxDriveForce);
		Run("release race", "hold reverse");
		Assert.True(!input.Race && input.Reverse);
		Run("drive pickup 5", "click Btn_ResetVehicle");
		Assert.Equal(1f, Car.transform.position.y);
		Assert.Equal(0f, Car.GetComponent<Rigidbody>().velocity.magnitude);
		Run("click Btn_Siren");
		Assert.True(SirenOn(Car));
		Run("click Btn_Siren");
		Assert.False(SirenOn(Car));
	}

	[Fact]
	public void NitroBoostsOnlyWhileHeldAndNotReversing()
	{
		Run("pref Car_AccelerationValue 10", "pref Car_SpeedValue 100");
		Play();
		VehicleController controller = Car.GetComponent<VehicleController>();
		// Nitro raises drive force from 6000 to 12000 and top speed from 100 to 150 only while it
		// is held and reverse is not.
		Run("hold reverse", "hold nitro");
		Assert.Equal((6000f, 100f), (controller.maxDriveForce, controller.maxSpeedForward));
		Run("release reverse");
		Assert.Equal((12000f, 150f), (controller.maxDriveForce, controller.maxSpeedForward));
		Run("hold reverse");
		Assert.Equal((6000f, 100f), (controller.maxDriveForce, controller.maxSpeedForward));
		Run("release reverse", "release nitro");
		Assert.Equal((6000f, 100f), (controller.maxDriveForce, controller.maxSpeedForward));
	}

	[Fact]
	public void ArrowRidesOnTheCarAndPointsAtWhatMustBeReachedNow()
	{
		Play();
		Run("wait 0.1");
		ArrowPointsAt(ActiveMarkers[0].transform);
		Board(1);
		Run("wait 0.1");
		ArrowPointsAt(ActiveMarkers[0].transform);
		Play();
		Run("drive marker", "click Btn_MissionType3");
		ArrowPointsAt(Object.FindObjectsOfType<EnemyVehicleDamage>().Single().transform);
	}

	static void ArrowPointsAt(Transform goal)
	{
		Transform arrow = Object.FindObjectsOfType<DirectionalArrow>().Single().transform;
		// The arrow must sit at the target's position and point along the unit vector towards the
		// goal, within 0.01.
		Near(SceneManager.Target.transform.position, arrow.position);
		Near((goal.position - arrow.position).normalized, arrow.forward);
	}
}
