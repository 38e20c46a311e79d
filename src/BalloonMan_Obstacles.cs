using UnityEngine;

/// <summary>
/// The other part of BalloonMan: the brick groups of its obstacle phase.
/// </summary>
public partial class BalloonMan
{
	/// <summary>
	/// type rows of bricks, 2.7 apart along z from 0, each row in the same count of the three lanes
	/// (x -2.6, 0, 2.6), in order of z. pos is the group's dart: on the middle row, over one of the
	/// blocked lanes, 1.9 above the brick as GenDart lands one.
	/// </summary>
	Vector3[] gen_obs_arr(int type, int count, out Vector3 pos)
	{
		int[] lanes = new int[] { -1, 0, 1 };
		// Shuffles the lanes; the first count of them are blocked.
		for (int i = 0; i < lanes.Length; i++) {
			int j = Random.Range (i, lanes.Length);
			int t = lanes [i];
			lanes [i] = lanes [j];
			lanes [j] = t;
		}

		Vector3[] arr = new Vector3[type * count];
		for (int row = 0; row < type; row++) {
			for (int k = 0; k < count; k++) {
				arr [row * count + k] = new Vector3 (Game.roadWidth * lanes [k], 0, row * 2.7f);
			}
		}
		pos = new Vector3 (Game.roadWidth * lanes [Random.Range (0, count)], 1.9f, (type / 2) * 2.7f);
		return arr;
	}
}
