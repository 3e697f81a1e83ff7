/*
 * Shows a sprite at the player's position with a grow, hold and shrink sequence, then runs an
 * optional callback. Show starts the grow tween, whose completion calls OnShown; that waits
 * emojiDuration and shrinks, and OnHidden deactivates the object and fires the stored callback.
 * Cancel instead fires the callback and destroys the object.
 */
using System;
using UnityEngine;

public class Emoji : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    private Action onComplete;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        // Follows the player every frame, so the tweens only drive scale.
        transform.position = Player.GetInstance().transform.position + GameManager.instance.emojiOffset;
    }

    public bool IsShowing(Sprite sprite)
    {
        return gameObject.activeSelf && spriteRenderer.sprite == sprite;
    }

    public void Show(Sprite sprite, Action onComplete = null)
    {
        GameManager.instance.PlaySound("emoji", 0.5f);
        gameObject.SetActive(true);
        
        // Overwrites any pending callback, so a second Show before hiding drops the first one.
        this.onComplete = onComplete;
        spriteRenderer.sprite = sprite;

        Vector3 scale = new Vector3(GameManager.instance.emojiScale, GameManager.instance.emojiScale, 1f);
        iTween.ScaleTo(gameObject, iTween.Hash(
            "scale", scale,
            "time", GameManager.instance.emojiTweenTime,
            "easeType", iTween.EaseType.easeOutBack,
            "oncomplete", "OnShown"
        ));
    }

    private void OnShown()
    {
        iTween.ScaleTo(gameObject, iTween.Hash(
            "scale", Vector3.zero,
            "delay", GameManager.instance.emojiDuration,
            "time", GameManager.instance.emojiTweenTime,
            "easeType", iTween.EaseType.easeInBack,
            "oncomplete", "OnHidden"
        ));
    }

    private void OnHidden()
    {
        gameObject.SetActive(false);
        // Zero scale makes the next Show grow from nothing.
        transform.localScale = Vector3.zero;

        // Last, so a callback that shows another emoji is not hidden at once.
        if(onComplete != null)
        {
            onComplete();
        }
    }

    public void Cancel()
    {
        if(onComplete != null)
        {
            onComplete();
        }

        Destroy(gameObject);
    }
}
