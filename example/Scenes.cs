/*
 * Each builder only creates objects and sets their fields. Engine.Load runs it with Awake held
 * back and then wakes every active root, so every field set here is in place when Awake reads it.
 * Scripts later find objects by name, path or tag, so renaming one here breaks the lookup that
 * uses it, as GameManager.UpdateScore does with Canvas/Current. Both scenes create their own
 * camera, manager and TaskCallback, because loading a scene removes every object.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the Game and Shop scenes in code, with the objects, components and settings that the
/// scripts find or read, as the scene files and the inspector would. Sprites and clips are blank.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// 0.02 seconds a frame, so a frames 50 command moves Time.time on by one second.
	/// </summary>
	public const float frameTime = 0.02f;

	public static void Register()
	{
		Engine.scenes["Game"] = Game;
		Engine.scenes["Shop"] = Shop;
	}

	/// <summary>
	/// SetParent with false keeps the new local position, so x and y are relative to the parent, or
	/// to the world when parent is null; z is always 0.
	/// </summary>
	static GameObject Add(string name, Transform parent, float x, float y, params Type[] components)
	{
		var go = new GameObject(name, components);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y);
		return go;
	}

	/// <summary>
	/// The cast below relies on the object's transform being the RectTransform added here.
	/// </summary>
	static GameObject Panel(string name, Transform parent, float x, float y, float width, float height, params Type[] components)
	{
		var go = Add(name, parent, x, y, components.Append(typeof(RectTransform)).ToArray());
		((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
		return go;
	}

	static T Button<T>(string name, Transform parent, float x, float y) where T : Component
	{
		// Distinct keeps Button<Button> from adding a second Button. GetComponent<T> then returns
		// the script asked for, such as the SoundButton.
		return Add(name, parent, x, y, new[] { typeof(Button), typeof(Image), typeof(T) }.Distinct().ToArray()).GetComponent<T>();
	}

	static void OnClick(GameObject go, UnityEngine.Events.UnityAction action)
	{
		go.GetComponent<Button>().onClick.AddListener(action);
	}

	static Sprite Blank(string name)
	{
		return new Sprite { name = name };
	}

	static Sprite[] Blanks(string name, int count)
	{
		// Names run from name0 to name(count-1), e.g. Skin0 to Skin4 for a count of 5.
		var sprites = new Sprite[count];
		for (int i = 0; i < count; i++)
			sprites[i] = Blank(name + i);
		return sprites;
	}

	static void Camera()
	{
		var camera = Add("Main Camera", null, 0, 0, typeof(Camera)).GetComponent<Camera>();
		camera.gameObject.tag = "MainCamera";
		camera.orthographic = true;
		// An orthographic size of 6.4 shows a world area 12.8 units high centred on the origin;
		// GetWorldRect derives its width from the screen aspect.
		camera.orthographicSize = 6.4f;
	}

	static GameManager Manager(GameObject go)
	{
		// GameManager.Awake reads its AudioSource, so the source is added first.
		go.AddComponent<AudioSource>();
		var m = go.AddComponent<GameManager>();
		m.uiTweenTime = 0.3f;
		m.worldPaddingLeft = m.worldPaddingRight = m.worldPaddingTop = m.worldPaddingBottom = 0.4f;
		m.exitGameDelay = 1;
		m.debugModeThreshold = 5;
		m.enemyMoveSpeed = 2;
		m.enemySuckSpeed = 4;
		m.enemyLifeTime = 10;
		m.enemyRecycleDistance = 8;
		m.enemyDieTime = m.enemyCrushTime = 0.5f;
		m.enemyHideTime = 0.3f;
		m.enemyCreateInterval = 1;
		m.enemyCreateCount = 2;
		m.enemyCreateNearMin = 1;
		m.enemyCreateNearMax = 2;
		m.enemyCreateMidMin = 3;
		m.enemyCreateMidMax = 4;
		m.enemyCreateFarMin = 5;
		m.enemyCreateFarMax = 6;
		// randomEnemyColor picks one of these three colours at random.
		m.enemyColors = new[] { new Color(1, 0.3f, 0.3f), new Color(0.3f, 1, 0.3f), new Color(0.3f, 0.3f, 1) };
		m.enemyDeadSprites = Blanks("EnemyDead", 2);
		m.enemyCrushSprites = Blanks("EnemyCrush", 2);
		m.bossCheckInterval = 10;
		m.bossProbability = 5;
		m.coinMinInterval = 5;
		m.coinMaxInterval = 20;
		m.coinCheckInterval = 5;
		m.propCreateInterval = 8;
		m.trueManEmoji = Blank("TrueMan");
		m.deadEmoji = Blank("Dead");
		m.emojiOffset = new Vector3(0.6f, 0.6f);
		m.emojiScale = 1;
		m.emojiTweenTime = 0.2f;
		m.emojiDuration = 0.5f;
		// Five costs for five sprites: Player indexes skinSprites by selectedSkin, and Awake sizes
		// the unlock table from skinCosts. Skin 0 costs 0, so IsSkinUnlocked is true for it from
		// the start.
		m.skinCosts = new[] { 0, 10, 20, 50, 100 };
		m.skinSprites = Blanks("Skin", 5);
		m.skinColumns = 3;
		m.skinItemWidth = 200;
		m.skinItemHeight = 220;
		m.lockedSprite = Blank("Locked");
		m.selectedSprite = Blank("Selected");
		// PlaySound matches clips by name, so only "coin" and "emoji" can be played.
		m.sounds = new[] { new AudioClip { name = "coin" }, new AudioClip { name = "emoji" } };

		// Prefabs are kept under an inactive holder, so they never run themselves.
		var prefabs = Add("Prefabs", null, 0, 0).transform;
		prefabs.gameObject.SetActive(false);
		m.enemyPrefab = Add("Enemy", prefabs, 0, 0, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Enemy));
		// Player ends the game only on a trigger from the Enemy layer, so an enemy still on Spawn
		// does not kill it.
		m.enemyPrefab.layer = LayerMask.NameToLayer("Spawn");
		// With the player's radius also at 0.3, a trigger fires once the two centres come closer
		// than 0.6 units at scale 1.
		m.enemyPrefab.GetComponent<CircleCollider2D>().radius = 0.3f;
		m.bulletPrefab = Add("Bullet", prefabs, 0, 0, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Bullet));
		m.coinPrefab = Add("Coin", prefabs, 0, 0, typeof(SpriteRenderer), typeof(Coin));
		// hintTime matches the rise, so the hint climbs 0.5 units while it fades out over 0.5
		// seconds.
		var hint = Panel("CoinHint", prefabs, 0, 0, 1, 0.5f, typeof(Text), typeof(CoinHint)).GetComponent<CoinHint>();
		hint.rise = new Vector3(0, 0.5f);
		hint.hintTime = 0.5f;
		m.coinHintPrefab = hint.gameObject;
		// The order sets the prop indices that randomPropIndex and testProp refer to: 0 CoinProp,
		// 1 SlowProp, 2 BombProp.
		m.propPrefabs = new[] { Add("CoinProp", prefabs, 0, 0), Add("SlowProp", prefabs, 0, 0), Add("BombProp", prefabs, 0, 0) };
		m.bosses = new[] { Add("Boss", prefabs, 0, 0) };
		return m;
	}

	static void Game()
	{
		Camera();
		// GameController and GameManager share this object, which is tagged so it can be found by
		// tag.
		var controller = Add("GameController", null, 0, 0, typeof(GameController));
		controller.tag = "GameController";
		Manager(controller);
		var game = controller.GetComponent<GameController>();

		// Tagged "Player", which Player.GetInstance searches for.
		var player = Add("Player", null, 0, 0, typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(Player));
		player.tag = "Player";
		player.GetComponent<CircleCollider2D>().radius = 0.3f;
		// Player.Awake looks up this child by the name Emoji. It starts inactive and at scale
		// zero.
		var emoji = Add("Emoji", player.transform, 0, 0, typeof(SpriteRenderer), typeof(Emoji));
		emoji.transform.localScale = Vector3.zero;
		emoji.SetActive(false);

		foreach (var name in new[] { "Enemies", "Bullets", "Coins", "Props", "Effects" })
			Add(name, null, 0, 0);
		Add("WorldCanvas", null, 0, 0, typeof(RectTransform));

		// The canvas is in pixels of a 720 x 1280 screen; the bars start outside it.
		var canvas = Add("Canvas", null, 0, 0, typeof(RectTransform)).transform;
		// The top bar is centred at 690 and is 100 high, so it covers 640 to 740, just above the
		// 640 edge; Left at -410 covers -460 to -360 in the same way.
		var top = Panel("Top", canvas, 0, 690, 720, 100).transform;
		Add("Time", top, 0, 0, typeof(Text), typeof(TimeText));
		OnClick(Button<Button>("Pause", top, 300, 0).gameObject, game.PauseGame);
		Panel("Bottom", canvas, 0, -690, 720, 100);
		Panel("Left", canvas, -410, 0, 100, 1280);
		Panel("Right", canvas, 410, 0, 100, 1280);
		// UpdateScore writes into these two texts by their paths, Canvas/Best and Canvas/Current.
		Add("Best", canvas, -200, 400, typeof(Text));
		Add("Current", canvas, 200, 400, typeof(Text));

		var bottomPanel = Panel("BottomPanel", canvas, 0, -500, 720, 200).transform;
		var sound = Button<SoundButton>("Sound", bottomPanel, -300, 0);
		sound.onSprite = Blank("SoundOn");
		sound.offSprite = Blank("SoundOff");
		OnClick(Button<Button>("Shop", bottomPanel, -180, 0).gameObject, game.GoToShop);
		OnClick(Button<Button>("Coin", bottomPanel, -60, 0).gameObject, game.OnCoinClick);
		var share = Button<TaskButton>("Share", bottomPanel, 60, 0);
		share.taskName = "share";
		share.callback = "OnShared";
		var rate = Button<TaskButton>("Rate", bottomPanel, 180, 0);
		rate.taskName = "rate";
		rate.callback = "OnRated";
		Button<ShowVersion>("Version", bottomPanel, 300, 0);

		// An alpha of 0 keeps the start hint invisible until something fades it in.
		Add("StartHint", canvas, 0, 0, typeof(Text)).GetComponent<Text>().color = new Color(1, 1, 1, 0);
		var reward = Button<TaskButton>("Reward", canvas, -250, 150);
		reward.taskName = "reward";
		reward.callback = "OnRewarded";
		OnClick(Button<Button>("Play", canvas, 0, -100).gameObject, game.ResumeGame);

		Add("TaskCallback", null, 0, 0, typeof(TaskCallback));
	}

	static void Shop()
	{
		Camera();
		// A plain object holds the manager here, so Awake loads coins and skins again from
		// PlayerPrefs in the shop.
		Manager(Add("GameManager", null, 0, 0));

		var tab = Add("Tab", null, 0, 0, typeof(RectTransform), typeof(Tab)).GetComponent<Tab>();
		tab.switchTime = 0.5f;
		var indicators = Add("PageIndicators", tab.transform, 0, 560).transform;
		for (int i = 0; i < 2; i++)
		{
			// The two indicators sit at x -150 and 150. The second is drawn grey at first.
			var indicator = Button<Button>("Indicator" + i, indicators, -150 + 300 * i, 0).transform;
			var text = Add("Text", indicator, 0, 0, typeof(Text)).GetComponent<Text>();
			if (i > 0)
			{
				indicator.GetComponent<Image>().color = new Color(0.5f, 0.5f, 0.5f);
				text.color = new Color(0.2f, 0.2f, 0.2f);
			}
		}

		// Content is 1440 wide, two 720-wide pages side by side, at x 0 and x 720.
		var content = Panel("Content", tab.transform, 0, 0, 1440, 1000).transform;
		var list = Panel("SkinList", Panel("Page0", content, 0, 0, 720, 1000).transform, 0, 300, 720, 220, typeof(SkinList)).transform;
		// One skin item with Icon, Coin/Cost and Marker children is built under SkinList.
		var item = Add("Skin", list, -200, 0, typeof(RectTransform), typeof(Button), typeof(SkinItem)).transform;
		Add("Icon", item, 0, 0, typeof(Image));
		Add("Cost", Add("Coin", item, 0, -80, typeof(Image)).transform, 20, 0, typeof(Text));
		Add("Marker", item, 60, 60, typeof(Image));
		Panel("Page1", content, 720, 0, 720, 1000);

		// The Back button has no parent, so it is a root object.
		OnClick(Button<Button>("Back", null, -300, 560).gameObject, tab.GoHome);
		Add("TaskCallback", null, 0, 0, typeof(TaskCallback));
	}
}
