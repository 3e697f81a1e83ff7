/*
 * Plays the game through Engine as a user would, by clicking Buttons, sending JSON answers to
 * TaskCallback, pressing Escape and stepping fixed frames. It checks positions, texts, sprites,
 * scene names and the console lines the Android bridge prints. Engine, Input and the console are
 * static and shared, so the assembly attribute makes xunit run the tests one at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	readonly StringWriter output = new StringWriter();

	public GameTests()
	{
		// A new file name per test makes PlayerPrefs reload, since it rereads whenever the path
		// changes, so coins, skins and sound settings never carry over from an earlier test.
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json"));
		Engine.quit = Input.mouseHeld = false;
		Console.SetOut(output);
		Scenes.Register();
		Engine.Load("Game");
		Engine.Frame(Scenes.frameTime);
	}

	static GameController Game { get { return GameController.GetInstance(); } }

	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Engine.Frame(Scenes.frameTime);
	}

	/// <summary>
	/// Steps up to 500 frames until the condition holds and then asserts it, so a game that never
	/// gets there fails instead of looping forever.
	/// </summary>
	static void Until(Func<bool> done)
	{
		for (int i = 0; i < 500 && !done(); i++)
			Frames(1);
		Assert.True(done());
	}

	static void Click(string path) { GameObject.Find(path).GetComponent<Button>().Click(); }
	static void Send(string method, string json) { GameObject.Find("TaskCallback").SendMessage(method, json); }
	static void Key() { Input.keysDown.Add(KeyCode.Escape); Frames(1); }
	static string Text(string path) { return GameObject.Find(path).GetComponent<Text>().text; }
	static Vector3 At(string path) { return GameObject.Find(path).transform.position; }
	static Graphic Look(string path) { return GameObject.Find(path).GetComponent<Graphic>(); }
	/// <summary>
	/// Vectors count as equal within a distance of 0.01, enough to absorb float error from tweens
	/// and movement.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual); }

	[Fact]
	public void OpensPausedWithMenuAndAsksForGain()
	{
		Assert.True(Game.paused);
		Assert.Equal("Tap to play", Text("Canvas/StartHint"));
		Near(new Vector3(0, -500), At("Canvas/BottomPanel"));
		Near(new Vector3(200, 400), At("Canvas/Current"));
		Near(new Vector3(0, 690), At("Canvas/Top"));
		// The Android bridge prints each call, so this checks that opening the game asked for gain
		// with OnGained as its answer method.
		Assert.Contains("executeTask(gain, OnGained)", output.ToString());
	}

	[Fact]
	public void PlayHidesMenuCountsTimeAndEnemiesChase()
	{
		Click("Canvas/Play");
		var enemy = Game.CreateEnemy(new Vector3(0, 3));
		Frames(75);
		Assert.False(Game.paused);
		Near(new Vector3(0, -700), At("Canvas/BottomPanel"));
		Near(new Vector3(0, 590), At("Canvas/Top"));
		Assert.Equal("1", Text("Canvas/Top/Time"));
		Assert.Equal("1", Text("Canvas/Current"));
		Assert.Equal(1, GameManager.instance.best);
		Assert.True(GameObject.Find("Enemies").transform.childCount >= 3);
		var p = enemy.transform.position;
		// The enemy started at (0, 3) and must have moved straight down, ending between y 1 and
		// 2.5.
		Assert.True(Mathf.Abs(p.x) < 0.01f && p.y < 2.5f && p.y > 1, p.ToString());
	}

	[Fact]
	public void PausesByButtonAndEscapeAndQuitsOnEscapeWhilePaused()
	{
		Click("Canvas/Play");
		Frames(20);
		Click("Canvas/Top/Pause");
		Assert.True(Game.paused);
		Frames(20);
		Assert.Equal("Tap to continue", Text("Canvas/StartHint"));
		Near(new Vector3(0, -500), At("Canvas/BottomPanel"));
		Click("Canvas/Play");
		Assert.False(Game.paused);
		Frames(20);
		Key();
		Assert.True(Game.paused);
		Assert.False(Engine.quit);
		Frames(20);
		Key();
		Assert.True(Engine.quit);
	}

	/// <summary>
	/// An enemy at (0, 1.5) is close enough to reach the player; the game pauses with the Dead
	/// face, and the helper then waits for the player to stop being alive.
	/// </summary>
	void Lose()
	{
		Click("Canvas/Play");
		Game.CreateEnemy(new Vector3(0, 1.5f));
		Until(() => Game.paused);
		Assert.Equal("Dead", GameObject.Find("Player/Emoji").GetComponent<SpriteRenderer>().sprite.name);
		Until(() => !Player.GetInstance().alive);
	}

	[Fact]
	public void EnemyReachingPlayerEndsTheGame()
	{
		Game.CreateEnemy(new Vector3(-2, -2)).Die();
		Lose();
		var parent = GameObject.Find("Enemies").transform;
		var enemies = Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).GetComponent<Enemy>()).ToList();
		Assert.All(enemies, e => Assert.True(e.dying || !e.gameObject.activeSelf));
		// Every enemy is hidden 45 frames after the loss; coins still read 0 then and 1 ten frames
		// later, which pins when the payout lands.
		Frames(45);
		Assert.All(enemies, e => Assert.False(e.gameObject.activeSelf));
		Assert.Equal(0, GameManager.instance.coins);
		Frames(10);
		Assert.Equal(1, GameManager.instance.coins);
		Assert.Equal(1, GameManager.instance.playTimes);
		Until(() => Engine.scene == "Shop");

		Key();
		Frames(1);
		// Clearing the captured output makes the later gain check see only what the second round
		// printed.
		output.GetStringBuilder().Clear();
		Lose();
		// This time the round resets inside Game instead of leaving for the Shop: timer 0, no
		// enemies, menu back, player at the origin.
		Until(() => Text("Canvas/Top/Time") == "0");
		Assert.Equal("Game", Engine.scene);
		Assert.Equal(2, GameManager.instance.playTimes);
		Assert.Equal(0, GameObject.Find("Enemies").transform.childCount);
		Near(new Vector3(0, -500), At("Canvas/BottomPanel"));
		Near(Vector3.zero, Player.GetInstance().position);
		Assert.Contains("executeTask(gain, OnGained)", output.ToString());
	}

	[Fact]
	public void PlayerFollowsHeldPointerInsideTheWorld()
	{
		Click("Canvas/Play");
		Input.mouseHeld = true;
		Input.mousePosition = new Vector3(540, 960);
		Frames(1);
		// Screen reports 720 by 1280, so (540, 960) is 180 and 320 pixels right of and above the
		// centre; the expected (1.8, 3.2) matches 100 pixels per world unit.
		Near(new Vector3(1.8f, 3.2f), Player.GetInstance().position);
		Input.mouseHeld = false;
		Input.mousePosition = Vector3.zero;
		Frames(1);
		Near(new Vector3(1.8f, 3.2f), Player.GetInstance().position);
		Input.mouseHeld = true;
		Input.mousePosition = new Vector3(2000, -500);
		Frames(1);
		// At that scale (2000, -500) would map to (16.4, -11.4), so the expected (3.2, -6) is the
		// player held at the world's edge.
		Near(new Vector3(3.2f, -6), Player.GetInstance().position);
	}

	[Fact]
	public void DeadOrCrushedEnemyDropsCoinWithHintAndIsPooled()
	{
		var enemy = Game.CreateEnemy(new Vector3(2, 2));
		Frames(1);
		enemy.Die();
		var coin = GameObject.Find("Coins").transform.GetChild(0).gameObject;
		Assert.True(coin.activeSelf);
		// By 53 frames the enemy is back in its pool, the coin is collected and a +1 hint shows at
		// the enemy's x of 2.
		Frames(53);
		Assert.False(enemy.gameObject.activeSelf);
		Assert.False(coin.activeSelf);
		var hint = GameObject.Find("WorldCanvas").transform.GetChild(0).gameObject;
		Assert.True(hint.activeSelf);
		Assert.Equal("+1", hint.GetComponent<Text>().text);
		Assert.Equal(2, hint.transform.position.x, 3);
		Frames(30);
		Assert.False(hint.activeSelf);

		Assert.Same(enemy, Game.CreateEnemy(new Vector3(-2, 2)));
		Frames(1);
		enemy.Crush();
		Assert.True(coin.activeSelf);
		Frames(53);
		Assert.True(hint.activeSelf);
		// Coins and WorldCanvas still hold one child each, so the second coin and hint came from
		// their pools too.
		Assert.Equal(1, GameObject.Find("Coins").transform.childCount);
		Assert.Equal(1, GameObject.Find("WorldCanvas").transform.childCount);
		Frames(30);
		Assert.False(hint.activeSelf);
	}

	[Fact]
	public void BulletMovesAtItsAngleAndSpeedThenGoesBackToPool()
	{
		var bullet = Game.CreateBullet(new Vector3(1, 1), 5, 90, 0.5f);
		Frames(10);
		Near(new Vector3(1, 2), bullet.transform.position);
		// An angle of 90 sends the bullet along +y; the checks after 24 and 26 frames bracket its
		// return to the pool, and the next CreateBullet hands the same object back active.
		Frames(14);
		Assert.True(bullet.gameObject.activeSelf);
		Frames(2);
		Assert.False(bullet.gameObject.activeSelf);
		Assert.Same(bullet, Game.CreateBullet(Vector3.zero, 1, 0, 1));
		Assert.True(bullet.gameObject.activeSelf);
	}

	static Transform Skin(int i) { return GameObject.Find("Tab").transform.Find("Content/Page0/SkinList/Skin" + i); }

	[Fact]
	public void ShopSellsSelectsAndDressesSkins()
	{
		Click("Canvas/BottomPanel/Shop");
		Frames(3);
		Assert.Equal("Shop", Engine.scene);
		var costs = new[] { 0, 10, 20, 50, 100 };
		for (int i = 0; i < costs.Length; i++)
		{
			// Skins sit three to a row, 200 apart from x -200, with rows 220 lower; skin 4 is row
			// 1, column 1, so at (0, -220).
			Near(new Vector3(-200 + i % 3 * 200, -(i / 3) * 220), Skin(i).localPosition);
			Assert.Equal(costs[i].ToString(), Skin(i).Find("Coin/Cost").GetComponent<Text>().text);
		}
		// A code 0 reward grants 30 coins: skin 2 costs 20, leaving 10, and skin 4 at 100 stays
		// locked.
		Send("OnRewarded", "{\"code\":0,\"idata\":30}");
		Click("Tab/Content/Page0/SkinList/Skin2");
		Assert.True(GameManager.instance.IsSkinUnlocked(2));
		Assert.Equal(10, GameManager.instance.coins);
		Click("Tab/Content/Page0/SkinList/Skin4");
		Assert.False(GameManager.instance.IsSkinUnlocked(4));
		Assert.Equal(10, GameManager.instance.coins);
		Assert.Contains("executeTask(, OnRewarded)", output.ToString());
		Frames(1);
		Assert.True(Skin(4).Find("Coin").gameObject.activeSelf);
		Assert.False(Skin(2).Find("Coin").gameObject.activeSelf);
		Assert.False(Skin(2).Find("Marker").gameObject.activeSelf);
		Click("Tab/Content/Page0/SkinList/Skin2");
		Frames(1);
		Assert.Equal(2, GameManager.instance.selectedSkin);
		Assert.Equal("Selected", Skin(2).Find("Marker").GetComponent<Image>().sprite.name);
		Assert.False(Skin(0).Find("Marker").gameObject.activeSelf);
		Click("Back");
		Frames(2);
		Assert.Equal("Skin2", GameObject.Find("Player").GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void TabSwitchesPageAndHighlightAndEscapeGoesHome()
	{
		Engine.Load("Shop");
		Frames(1);
		Assert.Equal("More", Text("Tab/PageIndicators/Indicator1/Text"));
		Click("Tab/PageIndicators/Indicator1");
		Frames(30);
		Assert.Equal(-720, At("Tab/Content").x, 3);
		Assert.Equal(1, Look("Tab/PageIndicators/Indicator1").color.r);
		Assert.Equal(0.5f, Look("Tab/PageIndicators/Indicator0").color.r);
		Assert.Equal(0.2f, Look("Tab/PageIndicators/Indicator0/Text").color.r);
		Click("Tab/PageIndicators/Indicator0");
		Frames(30);
		Assert.Equal(0, At("Tab/Content").x, 3);
		Assert.Equal(1, Look("Tab/PageIndicators/Indicator0").color.r);
		Key();
		Assert.Equal("Game", Engine.scene);
	}

	[Fact]
	public void SoundButtonTogglesAndTheChoiceLasts()
	{
		Click("Canvas/BottomPanel/Sound");
		Assert.Equal("SoundOff", ((Image)Look("Canvas/BottomPanel/Sound")).sprite.name);
		Engine.Load("Game");
		Frames(1);
		Assert.True(Sound.off);
		Assert.Equal("SoundOff", ((Image)Look("Canvas/BottomPanel/Sound")).sprite.name);
		Click("Canvas/BottomPanel/Sound");
		Assert.True(Sound.on);
		Assert.Equal("SoundOn", ((Image)Look("Canvas/BottomPanel/Sound")).sprite.name);
	}

	[Fact]
	public void VersionShowsOnTenthClick()
	{
		for (int i = 0; i < 9; i++)
			Click("Canvas/BottomPanel/Version");
		Assert.DoesNotContain("showVersion", output.ToString());
		Click("Canvas/BottomPanel/Version");
		Assert.Contains("showVersion", output.ToString());
	}

	[Fact]
	public void AndroidAnswersAddCoinsOrRelive()
	{
		Send("OnRewarded", "{\"code\":0,\"idata\":30}");
		Send("OnGained", "{\"code\":0,\"idata\":5}");
		Assert.Equal(35, GameManager.instance.coins);
		// Any code other than 0 is ignored: coins stay at 35, and a failed relive leaves the game
		// paused until a code 0 answer resumes it.
		Send("OnRewarded", "{\"code\":1,\"idata\":30}");
		Send("OnGained", "{\"code\":-1,\"idata\":5}");
		Send("OnRelived", "{\"code\":1}");
		Assert.Equal(35, GameManager.instance.coins);
		Assert.True(Game.paused);
		Send("OnRelived", "{\"code\":0}");
		Assert.False(Game.paused);
	}

	[Fact]
	public void CoinButtonPastThresholdOpensDebug()
	{
		for (int i = 0; i < 5; i++)
			Click("Canvas/BottomPanel/Coin");
		Frames(1);
		Assert.Equal("Game", Engine.scene);
		Click("Canvas/BottomPanel/Coin");
		Frames(1);
		Assert.Equal("Debug", Engine.scene);
	}

	/// <summary>
	/// Counts onComplete calls in slot 0 and onAllComplete calls in slot 1; the listeners ignore
	/// their argument.
	/// </summary>
	static int[] Count(Tween t)
	{
		var c = new int[2];
		t.onComplete.AddListener(_ => c[0]++);
		t.onAllComplete.AddListener(_ => c[1]++);
		return c;
	}

	[Fact]
	public void TweensMoveShakeAndFillWithLoops()
	{
		var move = new GameObject("M").AddComponent<TweenMove>();
		move.transform.position = new Vector3(1, 1);
		move.transform.localScale = new Vector3(2, 2, 2);
		// With offsetMode and useLossyScale the expected end is start plus offset times scale: (1,
		// 1) + (1, 0) × 2 = (3, 1).
		move.offsetMode = move.useLossyScale = true;
		move.position = new Vector3(1, 0);
		move.time = 0.2f;
		var moved = Count(move);
		var shake = new GameObject("S").AddComponent<TweenShake>();
		shake.amount = new Vector3(0.5f, 0.5f);
		shake.time = 0.1f;
		shake.loopType = iTween.LoopType.loop;
		shake.loopTimes = 3;
		var shaken = Count(shake);
		var fill = new GameObject("F", typeof(Image)).AddComponent<TweenFillAmount>();
		fill.to = 1;
		fill.time = 0.2f;
		fill.loopType = iTween.LoopType.pingPong;
		fill.loopTimes = 2;
		var filled = Count(fill);
		var image = fill.GetComponent<Image>();
		Frames(6);
		Assert.Equal(0.5f, image.fillAmount, 2);
		Frames(40);
		Near(new Vector3(3, 1), move.transform.position);
		Assert.Equal(new[] { 1, 0 }, moved);
		// The shake loops three times, with onComplete each loop and onAllComplete once, and ends
		// where it began because iTween multiplies the offset by 1 - p, zero at the end.
		Near(Vector3.zero, shake.transform.position);
		Assert.Equal(new[] { 3, 1 }, shaken);
		Assert.Equal(0, image.fillAmount);
		Assert.Equal(new[] { 2, 1 }, filled);
		// Playing again starts from the new position, so another (2, 0) brings it to (5, 1).
		move.Play();
		Frames(15);
		Near(new Vector3(5, 1), move.transform.position);
	}

	[Fact]
	public void PropNeverTwiceInARowButTestProp()
	{
		var manager = GameManager.instance;
		// With a single prop prefab the second call fails, as the same prop may not come twice in
		// a row; setting testProp to 0 lifts that rule.
		manager.propPrefabs = manager.propPrefabs.Take(1).ToArray();
		Assert.True(Game.CreateProp());
		Assert.False(Game.CreateProp());
		manager.testProp = 0;
		Assert.True(Game.CreateProp());
		Assert.True(Game.CreateProp());
		Frames(1);
		Assert.Equal(3, GameObject.Find("Props").transform.childCount);
	}

	[Fact]
	public void TaskCallbackThrowsOnMalformedJson()
	{
		foreach (var method in new[] { "OnRewarded", "OnGained", "OnRelived" })
			Assert.ThrowsAny<Exception>(() => Send(method, "{code:0"));
		Assert.Equal(0, GameManager.instance.coins);
		Assert.True(Game.paused);
	}

	[Fact]
	public void TweenWithPlayDelayStartsLate()
	{
		var move = new GameObject("M").AddComponent<TweenMove>();
		move.position = new Vector3(1, 0);
		move.time = 0.1f;
		move.playDelay = 0.5f;
		Frames(20);
		Near(Vector3.zero, move.transform.position);
		Frames(20);
		Near(new Vector3(1, 0), move.transform.position);
	}

	[Fact]
	public void StopPauseAndResumeActOnTheirOwnKindOnly()
	{
		var go = new GameObject("T", typeof(Image));
		var move = go.AddComponent<TweenMove>();
		move.position = new Vector3(10, 0);
		var fill = go.AddComponent<TweenFillAmount>();
		fill.to = 1;
		var image = go.GetComponent<Image>();
		Frames(11);
		Near(new Vector3(2, 0), go.transform.position);
		// Pausing the move holds it at (2, 0) for ten frames; stopping the fill then freezes it at
		// 0.4 while the resumed move goes on to (4, 0).
		move.Pause();
		Frames(10);
		Near(new Vector3(2, 0), go.transform.position);
		Assert.Equal(0.4f, image.fillAmount, 3);
		move.Resume();
		fill.Stop();
		Frames(10);
		Near(new Vector3(4, 0), go.transform.position);
		Assert.Equal(0.4f, image.fillAmount, 3);
	}
}
