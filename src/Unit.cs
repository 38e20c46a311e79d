/*
 * Base for scene objects, with empty virtual hooks that subclasses override as needed.
 */
using UnityEngine;

public class Unit : MonoBehaviour
{

	public Unit ()
	{
		
	}

	public virtual void Birth (Vector3 pos, Quaternion rotation)
	{
		
	}

	public virtual void Reset ()
	{

	}

	public virtual void Destroy ()
	{

	}

	public virtual void Recovery ()
	{

	}
}
