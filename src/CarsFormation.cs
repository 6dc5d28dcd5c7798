using UnityEngine;

public class CarsFormation : MonoBehaviour
{
	SelectLevelUi SelectLevelUiScript;
	public GameObject Base;
	public GameObject[] PoliceCars;
	private int numPoints;
	Vector3 baseCenterPos;
	Vector3 pointPos;
	public float radiusX;
	public float radiusY;
	public bool isCircular;
	public bool vertical = true;

	void Start()
	{
		SelectLevelUiScript = GetComponent<SelectLevelUi>();
		// The ring reuses the car list from SelectLevelUi on the same object, so that component
		// must be present and filled before this Start runs.
		PoliceCars = new GameObject[SelectLevelUiScript.PoliceCars.Length];
    
		// Cars are raised 0.2 above the base so they do not sink into it.
		baseCenterPos = Base.transform.position + new Vector3(0f,0.2f,0f);
		
		numPoints = PoliceCars.Length;
		
		if(isCircular)
		{
			// A circular ring ignores the inspector's radiusY.
			radiusY = radiusX;
		}
		
		// iterate through point objects
		// placed around the structure's center
		for(int i=0; i<numPoints; i++)
		{
			PoliceCars[i] = SelectLevelUiScript.PoliceCars[i];
			
			
			// now calculate new position 
			
			// - TIP - //
			// a full 2Pi angle (Mathf.PI*2) divided by
			// the number of points will give us the angle
			// offset that we want to use to offset the
			// position of our point
			
			// offsetting components using sin/cos
			// will make the points get placed in a circle

			float normalized = (i- numPoints/2)*1.0f/numPoints;
			// Index 0 sits at normalized -0.5 (angle PI), the middle index at angle 0; with 4 cars
			// the angles are PI, PI/2, 0 and -PI/2.
			float angle = -normalized*Mathf.PI*2;
			
			// create a new Vector3 with those positional offsets
			float x = Mathf.Sin(angle) * radiusX;
			float y = Mathf.Cos(angle) * radiusY;
			
			// vertical places the ring in the XY plane, otherwise it lies flat in XZ.
			if(vertical)
			{
				pointPos = new Vector3(x, y) + baseCenterPos;
			}
			else if(!vertical)
			{
				pointPos = new Vector3(x, 0f, y) + baseCenterPos;
			}

			PoliceCars[i].transform.position = pointPos;



			// Mirroring the base point (raised by the base's X scale) through the car's position
			// gives a target pointing outward, so each car faces away from the ring's center.
			PoliceCars[i].transform.LookAt(pointPos * 2 - (Base.transform.position + new Vector3(0f,Base.transform.localScale.x,0f)));
								
		}
	}
}
