/*
 * Create writes "+n", moves the text up by rise and fades its alpha to 0 over hintTime, then
 * returns it to the pool. Reset restores the colour and scale captured in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A "+n" text under WorldCanvas, pooled by GameController.CreateCoinHint and RecycleCoinHint.
/// </summary>
public class CoinHint : MonoBehaviour
{
	public Vector3 rise;
	public float hintTime;

	Text text;
	Color color;
	Vector3 scale;

	void Awake()
	{
		text = GetComponent<Text>();
		color = text.color;
		scale = transform.localScale;
	}

	public void Create(Vector3 position, int gainCoins)
	{
		text.text = "+" + gainCoins;
		transform.position = position;
		iTween.MoveBy(gameObject, iTween.Hash("amount", rise, "time", hintTime));
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 0f, "time", hintTime, "oncomplete", "OnHinted"));
	}

	void OnHinted()
	{
		GameController.GetInstance().RecycleCoinHint(this);
	}

	public void Reset()
	{
		text.color = color;
		transform.localScale = scale;
	}
}
