/*
 * Drives one pooled enemy through its life. Create places it, picks a random colour and scales it
 * up from zero with iTween. When that tween finishes, OnCreate moves the enemy to the "Enemy"
 * layer, and OnUpdate then chases the player. Die, Crush and Recycle each start a tween whose
 * completion calls OnDead. OnDead restores the state captured in Awake and hands the object to
 * GameController.RecycleEnemy.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {

	public Color color {
		set {
			spriteRenderer.color = value;
		}
		get {
			return spriteRenderer.color;
		}
	}

	public Transform target;
	/// <summary>
	/// OnDying sets this and OnDead clears it. Die and Crush return early while it is true, so only
	/// one death animation runs.
	/// </summary>
	public bool dying;
	protected SpriteRenderer spriteRenderer;
	protected Vector3 enemyScale;
	protected Sprite enemySprite;
	protected Color enemyColor;

	/// <summary>
	/// This holds the layer from Awake, restored on dying and death. The "Enemy" layer index is
	/// applied only once the spawn tween completes.
	/// </summary>
	protected int enemyLayer;
	protected int enemyLayerIndex;

	protected float elapsedTime;

	void Awake () {
		OnAwake ();
	}

	protected virtual void OnAwake () {
		spriteRenderer = GetComponent<SpriteRenderer> ();
		enemyScale = transform.localScale;
		enemySprite = spriteRenderer.sprite;
		enemyLayer = gameObject.layer;
		enemyLayerIndex = LayerMask.NameToLayer ("Enemy");
	}

	void Update () {
		OnUpdate ();
	}

	void FixedUpdate () {
		OnFixedUpdate ();
	}

	protected virtual void OnUpdate () {
		if (GameController.GetInstance ().paused)
			return;
			
		// If a deactivated target other than the player is dropped, the enemy goes back to the
		// player and gets its spawn colour again.
		if (!target.gameObject.activeSelf && target != Player.GetInstance().transform) {
			target = Player.GetInstance().transform;
			spriteRenderer.color = enemyColor;
		}
	
		// The direction is normalized, so the step does not depend on distance. For example, speed
		// 2 with deltaTime 0.02 moves 0.04 units.
		if (this.gameObject.layer == enemyLayerIndex || target != Player.GetInstance().transform) {
			Vector3 movement;
			if (target != Player.GetInstance ().transform) {
				movement = (target.position - transform.position);
				movement = movement.normalized * GameManager.instance.enemySuckSpeed * Time.deltaTime;
			} else {
				movement = (target.position - transform.position);
				movement = movement.normalized * GameController.GetInstance ().enemyMoveSpeed * Time.deltaTime;
			}
			transform.position += movement;
			elapsedTime += Time.deltaTime;
			// Recycling needs both the lifetime to have passed and the player to be beyond the
			// recycle distance.
			if (elapsedTime > GameManager.instance.enemyLifeTime && 
				Vector2.Distance (transform.position, Player.GetInstance().transform.position) 
				> GameManager.instance.enemyRecycleDistance) {
				Recycle ();
			}
		}
	}

	protected virtual void OnFixedUpdate () {
	
	}

	public void Create (Vector2 position) {
		target = Player.GetInstance().transform;
		transform.position = position;
		enemyColor =  GameManager.instance.randomEnemyColor;
		spriteRenderer.color = enemyColor;

		transform.localScale = Vector3.zero;
		iTween.ScaleTo (gameObject, iTween.Hash ("scale", enemyScale, "easeType", iTween.EaseType.easeOutBack, 
			"oncomplete", "OnCreate"));
	}

	public void Die (bool gainCoin = true) {
		if (!gameObject.activeSelf || dying)
			return;
		OnDying ();

		transform.rotation = Quaternion.Euler (0, 0, Random.Range(0, 360));
		spriteRenderer.sprite = GameManager.instance.randomEnemyDeadSprite;
		iTween.FadeTo (gameObject, iTween.Hash ("alpha", 0f,"time", GameManager.instance.enemyDieTime, 
			"oncomplete", "OnDead"));

		if (gainCoin) {
			GameController.GetInstance().CreateCoin (transform.position);
		}

	}

	public void Crush (bool toLeft = false) {
		if (!gameObject.activeSelf || dying)
			return;
		OnDying ();

		if (toLeft) {
			transform.rotation = Quaternion.Euler (0, 0, 180);
		}
		spriteRenderer.sprite = GameManager.instance.randomEnemyCrushSprite;
		iTween.FadeTo (gameObject, iTween.Hash ("alpha", 0f,"time", GameManager.instance.enemyCrushTime, 
			"oncomplete", "OnDead"));
		GameController.GetInstance().CreateCoin (transform.position);
	}

	public void Recycle () {
		// Leaving the "Enemy" layer stops the chase toward the player while the enemy shrinks.
		gameObject.layer = GameManager.instance.enemyPrefab.layer;
		iTween.ScaleTo (gameObject, iTween.Hash ("scale", Vector3.zero, "time", GameManager.instance.enemyHideTime, 
			"easeType", iTween.EaseType.easeInBack, "oncomplete", "OnDead"));
	}

// TWEEN CALLBACKS

	void OnCreate () {
		if (gameObject.activeSelf) {
			gameObject.layer = enemyLayerIndex;
			elapsedTime = 0;
		} else {
			Debug.LogWarning ("Enemy should be alive after create tween");
			OnDead ();
		}
			
	}

	protected virtual void OnDying () {
		gameObject.layer = enemyLayer;
		dying = true;
		// stop tween
		iTween.Stop(gameObject);

	}

	protected virtual void OnDead () {
		// Resets everything changed since Create so the pooled object can be reused.
		gameObject.SetActive(false);
		gameObject.layer = enemyLayer;
		elapsedTime = 0;
		dying = false;

		spriteRenderer.sprite = enemySprite;
		spriteRenderer.color = enemyColor;

		transform.localScale = enemyScale;
		transform.rotation = Quaternion.identity;
		
		GameController.GetInstance().RecycleEnemy (this);
	}


}
