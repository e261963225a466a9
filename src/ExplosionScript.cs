/*
 * Unity component that finds the GameManager in Awake and, unless it runs as a dedicated server,
 * plays a random explosion clip when StartExplosion is called.
 */
using System;
using UnityEngine;

public class ExplosionScript : MonoBehaviour
{
	protected void Awake()
	{
		this.gameManager = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
	}

	public void StartExplosion(float expStrength)
	{
		if (!GameManager.IsDedicatedServer)
		{
			base.audio.clip = this.explosions[UnityEngine.Random.Range(0, this.explosions.Length)];
			base.audio.Play();
		}
	}

	protected void Update()
	{
	}

	public AudioClip[] explosions;

	private GameManager gameManager;
}
