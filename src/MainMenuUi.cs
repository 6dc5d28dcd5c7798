/*
 * Runs the main menu. On load it keeps the screen from sleeping and hides the quit panel. On start
 * it configures the ad services, preloads an interstitial ad and logs the screen view. Each frame
 * the Escape key toggles the quit panel, and every menu button routes through one handler that
 * switches on the clicked button's GameObject name.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuUi : MonoBehaviour {

	private GameObject Pnl_Quit;

	private void Awake(){
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// GameObject.Find only returns active objects, so the quit panel must start active in the
		// scene; it is hidden on the next line.
		Pnl_Quit = GameObject.Find("Pnl_Quit");

		Pnl_Quit.SetActive(false);
	}
	private void Start () {
	
		AdColony.Configure(
			"1.0.1",
			"YOUR_ADCOLONY_APP_ID",
			new string[] {
			"YOUR_ADCOLONY_ZONE_ID_1",
			"YOUR_ADCOLONY_ZONE_ID_2" });


		AdmobAd.Instance().LoadInterstitialAd(true);


		GoogleAnalytics.Instance.LogScreen("Main Menu");
	}

	// Update is called once per frame
	private void Update () {
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if ( Pnl_Quit.activeInHierarchy == true) {
				Pnl_Quit.SetActive(false);
			} else {
				Pnl_Quit.SetActive(true);

			}
		}
	}

	public void FncBtnPress(Button btnName) {
		// Buttons are matched by their GameObject name, so a renamed button falls through to the
		// default case and does nothing.
		switch (btnName.name) {
			case "Btn_Next":
				GameObject.Find("Pnl_Fader").GetComponent<SceneFader>().FncEndScene("S0_SelectLevel");
				break;
			case "Btn_MoreGames":
				Application.OpenURL("https://play.google.com/store/apps/developer?id=EVRATRO.COM");
				break;
			case "Btn_Yes":
				Application.Quit();
				break;
			case "Btn_No":
				Pnl_Quit.SetActive(false);
				break;
			case "Btn_RateUs":
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.evratro.LimousineTaxiDriving3DSimulation");
				break;			
			default:
				break;
		}
	}

	private void OnVideoFinished (bool ad_was_shown) {
		
	}

}
