using UnityEngine;

/// <summary>
/// A collectible of GcObjectSpawner's group 0: when the player's car enters it, the spawner adds MoneyPerObject to the
/// saved money, GameUi pops the amount up, and the collectible is gone.
/// </summary>
public class Collectible : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
			GcObjectSpawner GcObjectSpawnerScript = FindObjectsOfType<GcObjectSpawner>()[0];
			GcObjectSpawnerScript.FncIncreaseMoney();
			GcObjectSpawnerScript.GetComponent<GameUi>().FncIncreaseMoney();
			Destroy(gameObject);
		}
	}
}
