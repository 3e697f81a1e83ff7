/*
 * Holds the tuning values set by the scene builders and keeps coins, best time, play count, sound
 * and skins in PlayerPrefs. Awake loads the saved values and publishes the instance. Every change
 * to coins, skins or sound is followed by Save, which rewrites every key. The random getters pick
 * from the configured arrays for the gameplay scripts.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings set in the scene, and the player's state kept in PlayerPrefs.
/// </summary>
public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it points at the manager of the most recently built scene.
	/// </summary>
	public static GameManager instance;

	public float uiTweenTime;
	public float worldPaddingLeft;
	public float worldPaddingRight;
	public float worldPaddingTop;
	public float worldPaddingBottom;
	public float exitGameDelay;
	public int debugModeThreshold;

	public GameObject enemyPrefab;
	public float enemyMoveSpeed;
	public float enemySuckSpeed;
	public float enemyLifeTime;
	public float enemyRecycleDistance;
	public float enemyDieTime;
	public float enemyCrushTime;
	public float enemyHideTime;
	public float enemyCreateInterval;
	public int enemyCreateCount;
	public float enemyCreateNearMin;
	public float enemyCreateNearMax;
	public float enemyCreateMidMin;
	public float enemyCreateMidMax;
	public float enemyCreateFarMin;
	public float enemyCreateFarMax;
	public Color[] enemyColors;
	public Sprite[] enemyDeadSprites;
	public Sprite[] enemyCrushSprites;

	public GameObject[] bosses;
	public float bossCheckInterval;
	public float bossProbability;

	public GameObject bulletPrefab;
	public GameObject coinPrefab;
	public GameObject coinHintPrefab;
	public int coinMinInterval;
	public int coinMaxInterval;
	public int coinCheckInterval;

	public GameObject[] propPrefabs;
	public float propCreateInterval;
	/// <summary>
	/// -1 means a random prop; 0 or above forces that index every time.
	/// </summary>
	public int testProp = -1;

	public Sprite trueManEmoji;
	public Sprite deadEmoji;
	public Vector3 emojiOffset;
	public float emojiScale;
	public float emojiTweenTime;
	public float emojiDuration;

	public int[] skinCosts;
	public Sprite[] skinSprites;
	public int skinColumns;
	public float skinItemWidth;
	public float skinItemHeight;
	public Sprite lockedSprite;
	public Sprite selectedSprite;

	public AudioClip[] sounds;

	/// <summary>
	/// Each of these is written by Save under its own key: coins, best, playTimes and skin.
	/// </summary>
	public int playTimes { get; private set; }
	public int selectedSkin { get; private set; }
	public int coins { get; private set; }
	public int best { get; private set; }

	/// <summary>
	/// One flag per entry in skinCosts, stored under the key "skin" followed by the index, e.g.
	/// skin2; the plain key "skin" holds the selected index instead.
	/// </summary>
	bool[] unlockedSkins;
	AudioSource audioSource;

	public Color randomEnemyColor
	{
		// The integer Range excludes its upper bound, so with 3 colours the index is 0, 1 or 2.
		get { return enemyColors[Random.Range(0, enemyColors.Length)]; }
	}

	public Sprite randomEnemyDeadSprite
	{
		get { return enemyDeadSprites[Random.Range(0, enemyDeadSprites.Length)]; }
	}

	public Sprite randomEnemyCrushSprite
	{
		get { return enemyCrushSprites[Random.Range(0, enemyCrushSprites.Length)]; }
	}

	public GameObject randomBoss
	{
		get { return bosses[Random.Range(0, bosses.Length)]; }
	}

	public int randomPropIndex
	{
		get { return testProp >= 0 ? testProp : Random.Range(0, propPrefabs.Length); }
	}

	void Awake()
	{
		instance = this;
		audioSource = GetComponent<AudioSource>();

		coins = PlayerPrefs.GetInt("coins", 0);
		best = PlayerPrefs.GetInt("best", 0);
		playTimes = PlayerPrefs.GetInt("playTimes", 0);
		selectedSkin = PlayerPrefs.GetInt("skin", 0);
		// Sound defaults to on when nothing has been saved, since the default 1 compares equal to
		// 1.
		Sound.on = PlayerPrefs.GetInt("sound", 1) == 1;

		unlockedSkins = new bool[skinCosts.Length];
		for (int i = 0; i < unlockedSkins.Length; ++i)
			unlockedSkins[i] = PlayerPrefs.GetInt("skin" + i, 0) == 1;
	}

	void Save()
	{
		PlayerPrefs.SetInt("coins", coins);
		PlayerPrefs.SetInt("best", best);
		PlayerPrefs.SetInt("playTimes", playTimes);
		PlayerPrefs.SetInt("skin", selectedSkin);
		PlayerPrefs.SetInt("sound", Sound.on ? 1 : 0);
		for (int i = 0; i < unlockedSkins.Length; ++i)
			PlayerPrefs.SetInt("skin" + i, unlockedSkins[i] ? 1 : 0);
		PlayerPrefs.Save();
	}

	public void PlaySound(string name, float volume)
	{
		if (Sound.off)
			return;

		foreach (var clip in sounds)
		{
			// Plays every clip with a matching name; a name with no clip plays nothing.
			if (clip.name == name)
				audioSource.PlayOneShot(clip, volume);
		}
	}

	public void OnToggleSound(bool on)
	{
		Sound.on = on;
		Save();
	}

	public void UpdateScore(int seconds)
	{
		// Best only ever rises, e.g. best 30 and seconds 25 leave it at 30. It is saved with the
		// next Save, not here.
		if (seconds > best)
			best = seconds;

		// These paths exist only in the Game scene.
		GameObject.Find("Canvas/Current").GetComponent<Text>().text = seconds.ToString();
		GameObject.Find("Canvas/Best").GetComponent<Text>().text = best.ToString();
	}

	public void OnGameOver(int gainCoins)
	{
		coins += gainCoins;
		++playTimes;
		Save();
	}

	public void OnRewarded(int amount)
	{
		coins += amount;
		Save();
	}

	public void OnGained(int amount)
	{
		coins += amount;
		Save();
	}

	public bool IsSkinUnlocked(int i)
	{
		// A cost of 0 counts as unlocked whatever the saved flag says.
		return skinCosts[i] == 0 || unlockedSkins[i];
	}

	public bool IsSkinSelected(int i)
	{
		return selectedSkin == i;
	}

	public void SelectSkin(int i)
	{
		selectedSkin = i;
		Save();
	}

	public bool BuySkin(int i)
	{
		// With 15 coins, a cost of 10 leaves 5 and unlocks the skin; with 5 coins, nothing changes
		// and the result is false.
		if (coins < skinCosts[i])
			return false;

		coins -= skinCosts[i];
		unlockedSkins[i] = true;
		Save();
		return true;
	}

	public void ShowInterstitial()
	{
		TaoLu.ShowInterstitial();
	}
}
