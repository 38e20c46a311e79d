/*
 * Counts time down each frame and then destroys or deactivates its object. Each time the object is
 * enabled, the countdown restarts from the particle system's duration if there is one, or
 * otherwise from the configured time.
 */
using System;
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
	public enum endMode
	{
		hide,
		destroy
	}

	public AutoDestroy.endMode mode = AutoDestroy.endMode.destroy;

	public float time = 10f;

	private ParticleSystem particle;

	private float startTime;

	private void Awake()
	{
		// Keeps the Inspector value so OnEnable can restore it when the object is reactivated.
		this.startTime = this.time;
	}

	private void OnEnable()
	{
		this.particle = base.GetComponent<ParticleSystem>();
		if (this.particle != null)
		{
			this.time = this.particle.main.duration;
		}
		else
		{
			this.time = this.startTime;
		}
	}

	private void Update()
	{
		this.time -= Time.deltaTime;
		if (this.time < 0f)
		{
			if (this.mode == AutoDestroy.endMode.destroy)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
			else if (this.mode == AutoDestroy.endMode.hide)
			{
				base.gameObject.SetActive(false);
			}
		}
	}
}
