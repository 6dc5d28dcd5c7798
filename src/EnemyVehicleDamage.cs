using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On each mission 3 target car: every hit by the player's car fills Slider_EnemyCarHealth by the hit's force, and a
/// full bar reports the car destroyed to SceneManager.
/// </summary>
public class EnemyVehicleDamage : MonoBehaviour
{
	Slider Slider_EnemyCarHealth;

	void Awake()
	{
		// GameUi shows the bar before SceneManager switches the target car on, so it can be found here.
		Slider_EnemyCarHealth = GameObject.Find("Slider_EnemyCarHealth").GetComponent<Slider>();
	}

	void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.tag == "Player")
		{
			Slider_EnemyCarHealth.value += collision.relativeVelocity.magnitude;
			if(Slider_EnemyCarHealth.value >= Slider_EnemyCarHealth.maxValue)
			{
				FindObjectsOfType<SceneManager>()[0].FncEnemyVehicleDestroyed(true);
			}
		}
	}
}
