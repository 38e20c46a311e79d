/*
 * Turns child 0 and child 1 about the world X axis one degree at a time, each in a random
 * direction and at its own random pace.
 */
using UnityEngine;

public class WaterWheel : MonoBehaviour
{

	int w1;
	int w2;
	int t1;
	int t2;
	int x1;
	int x2;
	bool isClockWise1;
	bool isClockWise2;

	void Start ()
	{
		// The int Range excludes 10, so w is 5 to 9, and a wheel steps every w + 1 frames, e.g.
		// every 6 frames when w is 5.
		w1 = Random.Range (5, 10);
		w2 = Random.Range (5, 10);
		t1 = 0;
		t2 = 0;
		isClockWise1 = Random.Range (0f, 1f) > 0.5f;
		isClockWise2 = Random.Range (0f, 1f) > 0.5f;
	}

	void Update ()
	{
		if(w1 == 0){
			Start ();	
		}
		t1++;
		t2++;
		if (t1 > w1) {
			t1 = 0;
			x1 += isClockWise1 ? 1 : -1;
			if (x1 > 360) {
				x1 -= 360;
			}
			if (x1 < 0) {
				x1 += 360;
			}
			transform.GetChild (0).rotation = Quaternion.Euler (new Vector3 (x1, 0, 0));
		}
		if (t2 > w2) {
			t2 = 0;
			x2 += isClockWise2 ? 1 : -1;
			if (x2 > 360) {
				x2 -= 360;
			}
			if (x2 < 0) {
				x2 += 360;
			}
			transform.GetChild (1).rotation = Quaternion.Euler (new Vector3 (x2, 0, 0));
		}
	}
}
