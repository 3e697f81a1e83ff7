/*
 * Create places the pooled bullet and sets its velocity, life time and an optional motion callback
 * run each FixedUpdate. It dies on Update once its life runs out, without a coin; Die hides it,
 * stops it and returns it to the pool.
 */
using UnityEngine;

/// <summary>
/// Pooled by GameController.CreateBullet and RecycleBullet.
/// </summary>
public class Bullet : MonoBehaviour
{
	Rigidbody2D body;
	System.Action<Rigidbody2D> motion;
	float lifeTime;

	void Awake()
	{
		body = GetComponent<Rigidbody2D>();
	}

	public void Create(Vector3 position, Vector2 velocity, float lifeTime, System.Action<Rigidbody2D> motion)
	{
		transform.position = position;
		body.velocity = velocity;
		this.lifeTime = lifeTime;
		this.motion = motion;
	}

	void Update()
	{
		lifeTime -= Time.deltaTime;
		if (lifeTime <= 0)
			Die(false);
	}

	void FixedUpdate()
	{
		if (motion != null)
			motion(body);
	}

	public void Die(bool gainCoin = true)
	{
		// Keeps a bullet that is already pooled from making a coin or being recycled twice.
		if (!gameObject.activeSelf)
			return;

		if (gainCoin)
			GameController.GetInstance().CreateCoin(transform.position);

		gameObject.SetActive(false);
		body.velocity = Vector2.zero;
		GameController.GetInstance().RecycleBullet(this);
	}
}
