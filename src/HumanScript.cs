using UnityEngine;

/// <summary>
/// The civilian of missions 1 and 2. With MissionStart set it walks to the player's driver door
/// (SceneManager.TargetFixedPosition), gets in, frees the car and starts the mission its MissionType names.
/// </summary>
public class HumanScript : MonoBehaviour
{
	public bool MissionStart;
	public int MissionType;
	public float WalkSpeed = 2f;

	void Update()
	{
		if(MissionStart == true)
		{
			Vector3 DoorPos = SceneManager.TargetFixedPosition.transform.position;
			transform.LookAt(DoorPos);
			transform.position = Vector3.MoveTowards(transform.position, DoorPos, WalkSpeed * Time.deltaTime);
			if(Vector3.Distance(transform.position, DoorPos) < 0.1f)
			{
				// Aboard, the civilian stays hidden until GcObjectSpawner lets it out at the mission's end.
				gameObject.SetActive(false);
				GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
				FindObjectsOfType<SceneManager>()[0].gameObject.SendMessage("FncStartMissionType" + MissionType);
			}
		}
	}
}
