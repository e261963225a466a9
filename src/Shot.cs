/*
 * Projectile that stays idle until SetArmed, then flies along Direction. It speeds up toward its
 * set speed during FlyTime, and afterwards slows and sinks. Each physics step raycasts the voxel
 * world from the last checked point to the current one. A hit on world mesh or on a tag starting
 * with "E_BP_" releases the explosion, destroys the shot and, on the server, applies the blast.
 */
using UnityEngine;

public class Shot : MonoBehaviour
{
	public Vector3 Direction;
	public int EntityIdxSource;

	float velocity;
	float currentVelocity;
	public float Strength;
	public float FlyTime;
	public float LifeTime;
	public float Velocity
	{
		set
		{
			velocity = value;
			// Starts at 80% of the set speed. For a speed of 10, it begins at 8 and Update grows
			// it 5% per frame (8.4, 8.82, …) up to 10.
			currentVelocity = value * 0.8f;
		}
	}

	LayerMask wallLayers = ~0;
	float col;
	const float COL2_PART = 0.5f;
	float col2;
	float col2Sqr;
	GameManager gameManager;

	bool armed = false;
	Vector3 lastHitPos;
	Transform exhaust;
	Transform graphics;
	float startTime;

	protected void Awake ()
	{
		gameManager = (GameManager)FindObjectOfType (typeof(GameManager));
		exhaust = transform.Find ("ExhaustFire");
		graphics = transform.Find ("Graphics");
	}

	public void SetArmed ()
	{
		armed = true;
		lastHitPos = transform.position;
		col = 0.1f;
		// col2 = 0.1 × 0.5 = 0.05, so a ray is cast only after the shot has moved more than 0.05
		// (squared 0.0025).
		col2 = col * (1 - COL2_PART);
		col2Sqr = col2 * col2;
		Transform t;
		if ((t = transform.Find ("ParticleEffect")) != null) {
			t.gameObject.SetActive (true);
		}
		if (exhaust != null) {
			exhaust.gameObject.SetActive (true);
			exhaust.particleSystem.loop = true;
			exhaust.particleSystem.Play ();
		}
		startTime = Time.time;
		// Every call adds another TemporaryObject carrying LifeTime.
		TemporaryObject to = gameObject.AddComponent<TemporaryObject> ();
		to.life = LifeTime;
		to.enabled = true;
	}

	protected void Update ()
	{
		if (!armed) {
			return;
		}
		if (transform.parent != null) {
			// Detaches from any parent so the shot moves in world space.
			transform.parent = null;
		}
		transform.position += Direction * currentVelocity * Time.deltaTime;
		if (Time.time - startTime < FlyTime) {
			currentVelocity = Mathf.Min (currentVelocity * 1.05f, velocity);
		} else {
			// After FlyTime, speed decays 7% per frame and the shot also drops 6 units per second.
			currentVelocity = currentVelocity * 0.93f;
			transform.position += 6 * Vector3.down * Time.deltaTime;
		}
	}

	protected void FixedUpdate ()
	{
		if (!armed) {
			return;
		}
		Vector3 dirVec = transform.position - lastHitPos;
		float dist2 = dirVec.sqrMagnitude;
		if (dist2 > col2Sqr) {
			float dist = Mathf.Sqrt (dist2);
			Ray ray = new Ray (lastHitPos, dirVec);
			if (Voxel.Raycast (gameManager.World, ray, dist, false, true, false)) {
				if (Voxel.voxelRayHitInfo.tag.Equals ("WorldMesh") || Voxel.voxelRayHitInfo.tag.StartsWith ("E_BP_")) {
					// Steps 0.01 back along the flight path so the block is taken from the near
					// side of the hit surface.
					hit (World.worldToBlockPos (Voxel.voxelRayHitInfo.point - dirVec.normalized * 0.01f));
				}
			}
		}
		// Updated on every step, so a move under the threshold is not carried into the next ray.
		lastHitPos = transform.position;
	}

	void hit (Vector3i _blockPos)
	{
		transform.GetComponent<Shot> ().enabled = false;
		if (exhaust != null) {
			exhaust.particleSystem.Stop ();
		}
		// The explosion stays where the shot hit and plays its sound, for a while.
		Transform explosion = transform.Find ("Explosion");
		if (explosion != null) {
			explosion.parent = null;
			explosion.gameObject.AddComponent<TemporaryObject> ().life = 2f;
			explosion.GetComponent<ExplosionScript> ().StartExplosion (Strength);
		}
		Destroy (transform.gameObject);
		// Every peer shows the explosion and removes the shot, but only the server calls
		// ExplosionServer.
		if (!Network.isServer)
			return;
		gameManager.ExplosionServer (_blockPos.ToVector3(), Strength, EntityIdxSource);
	}
}
