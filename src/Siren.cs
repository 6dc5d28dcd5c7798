using UnityEngine;

/// <summary>
/// A police car's siren: its children are the lights and its AudioSource the sound; FncSirenState switches both.
/// </summary>
public class Siren : MonoBehaviour
{
	public void FncSirenState(bool sirenState)
	{
		for(int i=0; i<transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(sirenState);
		}
		if(sirenState == true)
		{
			GetComponent<AudioSource>().UnPause();
		}
		else
		{
			GetComponent<AudioSource>().Pause();
		}
	}
}
