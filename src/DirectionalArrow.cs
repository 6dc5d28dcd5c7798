using UnityEngine;

/// <summary>
/// The arrow over the player's car: it rides on SceneManager.Target turned toward what the player must reach now,
/// which FncFindTarget finds again whenever the goal changes.
/// </summary>
public class DirectionalArrow : MonoBehaviour
{
	Transform ArrowTarget;

	void Start()
	{
		FncFindTarget();
	}

	void Update()
	{
		transform.position = SceneManager.Target.transform.position;
		if(ArrowTarget != null)
		{
			transform.LookAt(ArrowTarget.position);
		}
	}

	public void FncFindTarget()
	{
		// The goal is the one open mission marker; in mission 3 none is open and it is the active target car.
		ArrowTarget = null;
		foreach(GameObject Mission in FindObjectsOfType<SceneManager>()[0].Missions)
		{
			if(Mission.activeInHierarchy == true)
			{
				ArrowTarget = Mission.transform;
			}
		}
		if(ArrowTarget == null)
		{
			Transform EnemyVehicles = GameObject.Find("EnemyVehicles").transform;
			for(int i=0; i<EnemyVehicles.childCount; i++)
			{
				for(int j=0; j<EnemyVehicles.GetChild(i).childCount; j++)
				{
					if(EnemyVehicles.GetChild(i).GetChild(j).gameObject.activeInHierarchy == true)
					{
						ArrowTarget = EnemyVehicles.GetChild(i).GetChild(j);
					}
				}
			}
		}
	}
}
