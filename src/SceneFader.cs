using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On Pnl_Fader: FncEndScene fades the panel's Image in, then loads the named scene.
/// </summary>
public class SceneFader : MonoBehaviour
{
	public float FadeSpeed = 1.5f;
	string NextScene;

	public void FncEndScene(string sceneName)
	{
		NextScene = sceneName;
	}

	void Update()
	{
		if(NextScene != null)
		{
			Image FaderImage = GetComponent<Image>();
			FaderImage.color = new Color(0f, 0f, 0f, FaderImage.color.a + FadeSpeed * Time.deltaTime);
			if(FaderImage.color.a >= 1f)
			{
				Application.LoadLevel(NextScene);
			}
		}
	}
}
