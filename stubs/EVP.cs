// Stand-in for the EVP vehicle physics package: the settings the game's scripts tune and the touch input they feed.
// No physics: the host moves the car.
using UnityEngine;

namespace EVP
{
	public class VehicleController : MonoBehaviour
	{
		public float maxSpeedForward;
		public float maxDriveForce;
		public float tireFriction;
		public float steeringOverdrive;
	}

	public class EngineSettings
	{
		public int gears;
		public float wheelsToEngineRatio;
	}

	public class VehicleAudio : MonoBehaviour
	{
		public EngineSettings engine = new EngineSettings();
	}

	public class VehicleDamage : MonoBehaviour
	{
		public float multiplier;
		public float vertexRepairRate;
	}

	// Keeps which touch pedal is held.
	public class VehicleStandardInput : MonoBehaviour
	{
		public bool Race, Reverse, Left, Right;

		public void FncBoolRace(bool value) { Race = value; }
		public void FncBoolReverse(bool value) { Reverse = value; }
		public void FncBoolLeft(bool value) { Left = value; }
		public void FncBoolRight(bool value) { Right = value; }

		public void FncBtnPressSet(string buttonName)
		{
			if (buttonName == "Btn_ResetVehicle")
			{
				// Upright, a little above where it stood, at rest.
				Vector3 forward = transform.forward;
				transform.position = transform.position + new Vector3(0, 1f, 0);
				transform.LookAt(transform.position + new Vector3(forward.x, 0, forward.z));
				GetComponent<Rigidbody>().velocity = Vector3.zero;
			}
		}
	}
}
