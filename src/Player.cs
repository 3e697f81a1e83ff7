using UnityEngine;

/// <summary>
/// The object tagged "Player": follows the touch inside the world rect and ends the game when an
/// enemy touches it.
/// </summary>
public class Player : MonoBehaviour
{
	public bool alive = true;

	static Player _instance;

	public static Player GetInstance()
	{
		if (_instance == null)
			_instance = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
		return _instance;
	}

	public Vector3 position
	{
		get { return transform.position; }
	}

	Vector3 startPosition;
	Emoji emoji;

	void Awake()
	{
		startPosition = transform.position;
		// The Emoji child is inactive until shown, so GetComponentInChildren would miss it.
		emoji = transform.Find("Emoji").GetComponent<Emoji>();
	}

	void Start()
	{
		GetComponent<SpriteRenderer>().sprite = GameManager.instance.skinSprites[GameManager.instance.selectedSkin];
	}

	void Update()
	{
		if (!GameController.GetInstance().paused && alive && Input.GetMouseButton(0))
		{
			var rect = GameController.GetInstance().worldRect;
			var p = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			p.x = Mathf.Clamp(p.x, rect.xMin, rect.xMax);
			p.y = Mathf.Clamp(p.y, rect.yMin, rect.yMax);
			p.z = transform.position.z;
			transform.position = p;
		}
	}

	public void ShowEmoji(Sprite sprite, System.Action onComplete)
	{
		if (!emoji.IsShowing(sprite))
			emoji.Show(sprite, onComplete);
	}

	public void Reset()
	{
		transform.position = startPosition;
		alive = true;
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (alive && other.gameObject.layer == LayerMask.NameToLayer("Enemy"))
			GameController.GetInstance().GameOver();
	}
}
