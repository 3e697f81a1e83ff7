/*
 * Keeps a global sound flag and a button that toggles it, reports each change to GameManager and
 * shows the matching sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Sound
{
    /// <summary>
    /// Because the flag is static, the setting outlives scene loads.
    /// </summary>
    public static bool on = true;
    public static bool off{ get { return !on; } }
}

public class SoundButton : MonoBehaviour
{
    public Sprite onSprite;
    public Sprite offSprite;
    Image image;

    // Use this for initialization
    void Start() {
        image = GetComponent<Image> ();
        image.sprite = Sound.on ? onSprite : offSprite;

        GetComponent<Button>().onClick.AddListener(ToggleSound);
    }

    void ToggleSound()
    {
        Sound.on = !Sound.on;
        GameManager.instance.OnToggleSound(Sound.on);
        image.sprite = Sound.on ? onSprite : offSprite;
    }
}
