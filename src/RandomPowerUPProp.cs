/*
 * On Start and on each Reset, waits 0.1 s and then spawns one randomly chosen pooled object at
 * this position; Recovery stops a spawn that is still pending.
 */
using UnityEngine;
using System.Collections;

public class RandomPowerUpProp : Unit
{

	void Start ()
	{
		StartCoroutine (RandomProp ());
	}

	public override void Reset ()
	{
		StartCoroutine (RandomProp ());
	}

	IEnumerator RandomProp ()
	{
		yield return new WaitForSeconds (0.1f);
		// Values run 0 to 9. powerUp_200 takes 0 and 7 to 9, and also 1 outside Star mode, so it
		// wins 4 or 5 draws in 10.
		int random = Random.Range (0, 10); 
		string id = "powerUp_200";
		switch (random) {
		case 0:
			id = "powerUp_200";
			break;
		case 1:
			if (Game.gameType == Game.GameType.Star) {
				id = "powerUp_201";
			} else {
				id = "powerUp_200";
			}
			break;
		case 2:
			id = "powerUp_202";
			break;
		case 3:
			id = "powerUp_203";
			break;
		case 4:
			id = "powerUp_300";
			break;
		case 5:
			id = "powerUp_301";
			break;
		case 6:
			id = "powerUp_302";
			break;
		default:
			id = "powerUp_200";
			break;
		}
		GameObject p = ObjectPool.GetObsObj (id);
		p.transform.position = transform.position;

	}

	public override void Recovery ()
	{
		StopAllCoroutines ();
	}
}
