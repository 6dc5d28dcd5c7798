using UnityEngine;

/// <summary>
/// Select screen: holds the cars on show, which CarsFormation rings round the base.
/// </summary>
public class SelectLevelUi : MonoBehaviour
{
	public GameObject[] PoliceCars;
}
