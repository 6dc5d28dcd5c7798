using UnityEngine;
using EVP;

/// <summary>
/// Nitro on the player's car: while the nitro pedal is held and the car is not reversing, its VehicleController gets
/// more drive force and top speed; released or reversing, it is back to the values SceneManager set.
/// </summary>
public class VehicleNitro : MonoBehaviour
{
	public float NitroForceMultiplier = 2f;
	public float NitroSpeedMultiplier = 1.5f;

	bool BoolNitro;
	bool BoolReverse;
	bool NitroOn;
	float NormalDriveForce;
	float NormalMaxSpeed;

	public void FncBoolNitro(bool boolValue)
	{
		BoolNitro = boolValue;
		FncNitroState();
	}

	public void FncBoolReverse(bool boolValue)
	{
		BoolReverse = boolValue;
		FncNitroState();
	}

	void FncNitroState()
	{
		VehicleController VehicleControllerScript = GetComponent<VehicleController>();
		if(BoolNitro && !BoolReverse && !NitroOn)
		{
			NitroOn = true;
			NormalDriveForce = VehicleControllerScript.maxDriveForce;
			NormalMaxSpeed = VehicleControllerScript.maxSpeedForward;
			VehicleControllerScript.maxDriveForce = NormalDriveForce * NitroForceMultiplier;
			VehicleControllerScript.maxSpeedForward = NormalMaxSpeed * NitroSpeedMultiplier;
		}
		else if((!BoolNitro || BoolReverse) && NitroOn)
		{
			NitroOn = false;
			VehicleControllerScript.maxDriveForce = NormalDriveForce;
			VehicleControllerScript.maxSpeedForward = NormalMaxSpeed;
		}
	}
}
