/*
 * Spins the object every frame about the axis chosen by zhou, in world or local space depending on
 * isWorld.
 */
using UnityEngine;

public class RotateCol : MonoBehaviour {

	void Start () {
	
	}
	
	/// <summary>
	/// Degrees per second, since it is scaled by Time.deltaTime. At 30, one full turn takes 12 s.
	/// </summary>
	public int rotateSpeed = 30;

	public Zhou zhou = Zhou.z;

	public bool isWorld = true;

	// Update is called once per frame
	void Update () {
		if (isWorld) 
		{
			switch (zhou) 
			{
			case Zhou.x:
				transform.Rotate (Vector3.right, rotateSpeed * Time.deltaTime, Space.World);
				break;
			case Zhou.y:
				transform.Rotate (Vector3.up, rotateSpeed * Time.deltaTime, Space.World);
				break;
			case Zhou.z:
				transform.Rotate (Vector3.forward, rotateSpeed * Time.deltaTime, Space.World);
				break;
			}
		} 
		else 
		{
			switch (zhou) {
			case Zhou.x:
				transform.Rotate (Vector3.right, rotateSpeed * Time.deltaTime, Space.Self);
				break;
			case Zhou.y:
				transform.Rotate (Vector3.up, rotateSpeed * Time.deltaTime, Space.Self);
				break;
			case Zhou.z:
				transform.Rotate (Vector3.forward, rotateSpeed * Time.deltaTime, Space.Self);
				break;
			}
		}
	
	}
}

/// <summary>
/// The axes RotateCol can spin about: x, y and z map to Vector3.right, up and forward.
/// </summary>
public enum Zhou
{
	x,
	y,
	z
}
