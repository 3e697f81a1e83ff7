using UnityEngine;

/// <summary>
/// Pooled by GameController.CreateCoin and RecycleCoin. Pops in, then leaves a hint and goes back
/// to the pool.
/// </summary>
public class Coin : MonoBehaviour
{
	Vector3 coinScale;

	void Awake()
	{
		coinScale = transform.localScale;
	}

	public void Create(Vector3 position)
	{
		transform.position = position;
		transform.localScale = Vector3.zero;
		iTween.ScaleTo(gameObject, iTween.Hash("scale", coinScale, "easeType", iTween.EaseType.easeOutBack,
			"oncomplete", "OnCreate"));
	}

	void OnCreate()
	{
		GameController.GetInstance().CreateCoinHint(transform.position, 1);
		gameObject.SetActive(false);
		transform.localScale = coinScale;
		GameController.GetInstance().RecycleCoin(this);
	}
}
