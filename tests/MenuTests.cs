/*
 * Checks the menus and their shared controls by driving the program with text commands, then
 * reading scene objects, the loaded scene's name and the host's recorded effects, such as
 * quitting, opened links and the pause flag. Each test begins at the fresh main menu set up by the
 * base class, so a test that needs play or the select screen loads that scene first.
 */
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class MenuTests : GameTest
{
	[Fact]
	public void MainMenuOpensAwakeWithAdsReadyAndQuitPromptHidden()
	{
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Null(GameObject.Find("Pnl_Quit"));
		Assert.True(AdColony.IsV4VCAvailable("YOUR_ADCOLONY_ZONE_ID_1"));
		Assert.True(AdmobAd.Instance().InterstitialLoaded);
		Assert.Equal("Main Menu", GoogleAnalytics.Instance.LastScreen);
		// The play screen's script in the menu does nothing each frame, and the menu's back key still works.
		Load("S0_MainMenu", () => new GameObject("GameManager").AddComponent<GameUi>());
		Run("key Escape");
		Assert.NotNull(GameObject.Find("Pnl_Quit"));
	}

	[Fact]
	public void BackKeyTogglesQuitPromptNoClosesItYesQuits()
	{
		Run("key Escape");
		Assert.NotNull(GameObject.Find("Pnl_Quit"));
		Run("key Escape");
		Assert.Null(GameObject.Find("Pnl_Quit"));
		// The third press is answered with No instead, so the prompt must close through the button
		// as well as through the key.
		Run("key Escape", "click Btn_No");
		Assert.Null(GameObject.Find("Pnl_Quit"));
		Run("key Escape", "click Btn_Yes");
		Assert.True(Application.HasQuit);
	}

	[Fact]
	public void BackKeyInPlayOpensQuitPromptWithPauseAndClosesWithResume()
	{
		Play();
		Run("key Escape");
		Assert.NotNull(GameObject.Find("Pnl_Quit"));
		Assert.True(SceneManager.isGamePaused);
		Run("key Escape");
		Assert.Null(GameObject.Find("Pnl_Quit"));
		Assert.False(SceneManager.isGamePaused);
		Run("key Escape", "click Btn_No");
		Assert.Null(GameObject.Find("Pnl_Quit"));
		Assert.False(SceneManager.isGamePaused);
	}

	[Fact]
	public void NextFadesToTheSelectScreen()
	{
		// Right after the click the old scene is still loaded; only after the one-second wait has
		// the fade ended and the select scene replaced it.
		Run("click Btn_Next");
		Assert.Equal("S0_MainMenu", Application.loadedLevelName);
		Run("wait 1");
		Assert.Equal("S0_SelectLevel", Application.loadedLevelName);
	}

	[Theory]
	[InlineData("Btn_MainMenu", "S0_MainMenu")]
	[InlineData("Btn_Garage", "S0_SelectLevel")]
	public void PauseMenuButtonsResumeGameAudioAndFadeToTheirScene(string button, string scene)
	{
		Play();
		Run("click Btn_Pause", "click " + button);
		// The music is read before the wait, while the old scene is still loaded, so it must be
		// resumed by the click itself and not by the scene change.
		AudioSource music = Get<AudioSource>("GameAudio");
		Assert.False(music.Paused);
		Assert.True(music.enabled);
		Run("wait 1");
		Assert.Equal(scene, Application.loadedLevelName);
	}

	[Theory]
	[InlineData("S0_MainMenu", "Btn_MoreGames", "store/apps/developer?id=")]
	[InlineData("S0_MainMenu", "Btn_RateUs", "store/apps/details?id=")]
	[InlineData("S1_GamePlay", "Btn_MoreGames", "store/apps/developer?id=")]
	[InlineData("S1_GamePlay", "Btn_RateUs", "store/apps/details?id=")]
	public void StoreButtonsOpenTheirPages(string scene, string button, string page)
	{
		Run("load " + scene, "click Btn_Pause", "click " + button);
		Assert.Contains(page, Application.OpenedUrl);
	}

	[Fact]
	public void SelectScreenRingsTheCarsRoundTheBaseFacingOut()
	{
		Load("S0_SelectLevel");
		// The default vertical layout puts four cars 3 from the centre (0, 0.2, 0) in the x-y
		// plane; the second load turns vertical off before the first frame, moving the ring into
		// the x-z plane.
		CheckRing(new Vector3(0, -2.8f, 0), new Vector3(3, 0.2f, 0), new Vector3(0, 3.2f, 0), new Vector3(-3, 0.2f, 0));
		Load("S0_SelectLevel", () => Object.FindObjectsOfType<CarsFormation>()[0].vertical = false);
		CheckRing(new Vector3(0, 0.2f, -3), new Vector3(3, 0.2f, 0), new Vector3(0, 0.2f, 3), new Vector3(-3, 0.2f, 0));
	}

	static void CheckRing(params Vector3[] places)
	{
		GameObject[] cars = Object.FindObjectsOfType<SelectLevelUi>()[0].PoliceCars;
		for(int i=0; i<places.Length; i++)
		{
			Transform car = cars[i].transform;
			Near(places[i], car.position);
			// Facing out means that forward has a positive dot product with the centre-to-car
			// vector; for the car at (3, 0.2, 0) that vector is (3, 0, 0), so forward.x must be
			// above zero.
			Vector3 outward = car.position - new Vector3(0, 0.2f, 0);
			Assert.True(car.forward.x * outward.x + car.forward.y * outward.y + car.forward.z * outward.z > 0);
		}
	}
}
