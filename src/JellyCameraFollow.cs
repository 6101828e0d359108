/*
 * Every frame, moves the camera to the followed JellySprite's first reference point, keeping the
 * camera's own z depth.
 */
using UnityEngine;

public class JellyCameraFollow : MonoBehaviour {
	
	public JellySprite m_FollowSprite;

	void Update () 
	{
		if(m_FollowSprite.ReferencePoints != null)
		{
			Vector3 followPos = m_FollowSprite.ReferencePoints[0].GameObject.transform.position;
			followPos.z = transform.position.z;
			transform.position = followPos;
		}
	}
}
