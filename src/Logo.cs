/*
 * Shows the logo scene for half a second, then loads the Game scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Logo界面（公司LOGO）
/// </summary>
public class Logo : MonoBehaviour
{
	void Awake()
	{
		StartCoroutine(Load());
	}

	IEnumerator Load()
	{
		yield return new WaitForSeconds(0.5f);
		SceneManager.LoadScene("Game");
	}
}
