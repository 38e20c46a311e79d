/*
 * Destroy only deactivates the obstacle's object rather than destroying it.
 */
using UnityEngine;

public class Obstacle : ColliderUnit
{
	public override void Destroy()
	{
		this.self.gameObject.SetActive(false);
	}
}
