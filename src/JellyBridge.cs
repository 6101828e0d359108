/*
 * On the first Update, pins one row of a Grid-style JellySprite in place by making the rigidbodies
 * at that row's reference points kinematic.
 */
using UnityEngine;

[RequireComponent(typeof(JellySprite))]

public class JellyBridge : MonoBehaviour {

	public float fixedRowFraction = 0.5f;
	private bool isFirstUpdate = true;

	void Update () {

		// The flag is cleared even when the style check fails, so the warning is logged only once.
		if(isFirstUpdate)
		{
			JellySprite jellySprite = GetComponent<JellySprite>();
			if(jellySprite.m_Style == JellySprite.PhysicsStyle.Grid)
			{
				// For example, 10 rows at 0.5 gives row 5. With 6 columns, that row covers
				// reference points 30 to 35.
				int row = (int)(jellySprite.m_GridRows * fixedRowFraction);
				
				for(int counter = 0; counter < jellySprite.m_GridColumns; counter++)
				{
					int index = row * jellySprite.m_GridColumns + counter;
					
					if(jellySprite.ReferencePoints[index].GameObject)
					{
						if(jellySprite.ReferencePoints[index].GameObject.GetComponent<Rigidbody>())
							jellySprite.ReferencePoints[index].GameObject.GetComponent<Rigidbody>().isKinematic = true;
						
						if(jellySprite.ReferencePoints[index].GameObject.GetComponent<Rigidbody2D>())
							jellySprite.ReferencePoints[index].GameObject.GetComponent<Rigidbody2D>().isKinematic = true;
					}
				}
			}
			else
			{
				Debug.LogWarning("JellyBridges can only be used on JellySprites using a Grid style configuration");
			}
			
			isFirstUpdate = false;
		}
	}
}
