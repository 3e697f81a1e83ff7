/*
 * Runs one play session as a Unity component: while unpaused it spawns enemies, props, coin props
 * and bosses on timers, and it pools enemies, bullets, coins and coin hints for reuse. Update
 * drives all spawning, but only while paused is false. PauseGame, ResumeGame and GameOver flip
 * that flag and start the UI tweens, and switching blocks another pause or resume until the top
 * panel's tween calls OnInUI or OnOutUI. After the game-over emoji, ExitGame resets the timers,
 * then a coroutine waits, reports collected coins to GameManager and slides the menu back in with
 * a full reset.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Collections;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// Multiplies GameManager's base enemy speed in enemyMoveSpeed; Start and ExitGame put it back
	/// to 1.
	/// </summary>
	public float enemySpeedScale = 1;
	/// <summary>
	/// The full camera view in world units; enemies spawn anywhere inside it, with no padding
	/// applied.
	/// </summary>
	public Rect cameraRect;
	/// <summary>
	/// The camera view shrunk by GameManager's four paddings; every derived spawn position and
	/// every prop is kept inside it.
	/// </summary>
	public Rect worldRect;
	/// <summary>
	/// Read as a percentage by bossNeedAppear. It starts at GameManager's value and rises or falls
	/// by bossCheckInterval as props are created or activated.
	/// </summary>
	public float bossProbability;
	/// <summary>
	/// The timer second at which the last coin check ran; coinNeedAppear compares its random draw
	/// against it.
	/// </summary>
	public int coinAppearThreshold;
	/// <summary>
	/// True while a menu slide is running; PauseGame and ResumeGame do nothing until the top
	/// panel's tween clears it.
	/// </summary>
	public bool switching = false;

	/// <summary>
	/// Starts true, so nothing spawns until ResumeGame slides the HUD in.
	/// </summary>
	public bool paused = true;

	static GameController _instance;

	/// <summary>
	/// Finds the object tagged GameController on first use and caches the component. Unity's
	/// overloaded == reports a destroyed object as null, so after a scene reload the stale static
	/// is found again.
	/// </summary>
	public static GameController GetInstance()
	{
		if (_instance == null)
			_instance = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		return _instance;
	}

	Transform enemies;
	Transform bullets;
	Transform coins;
	Transform props;
	Transform effects;
	Transform worldCanvas;

	/// <summary>
	/// Enemies and bullets use untyped stacks, so a popped entry is cast with as; anything that is
	/// not an Enemy or Bullet comes back null.
	/// </summary>
	Stack enemyPool = new Stack();
	Stack bulletPool = new Stack();
	Stack<Coin> coinPool = new Stack<Coin>();
	Stack<CoinHint> coinHintPool = new Stack<CoinHint>();

	/// <summary>
	/// Earliest second from which a coin can be drawn; it moves forward by coinMinInterval each
	/// time a coin prop appears.
	/// </summary>
	int coinAppearTime;
	float bossCheckTime;
	float enemyCreateTime;
	float propCreateTime;

	/// <summary>
	/// Index of the last prop made by the timer; -1 means none yet, so the first pick is never
	/// rejected.
	/// </summary>
	int lastCreatePropIndex = -1;

	/// <summary>
	/// Counts coins spawned this session; WillExitGame reports it and then zeroes it.
	/// </summary>
	int gainCoins;

	public float enemyMoveSpeed
	{
		get { return GameManager.instance.enemyMoveSpeed * enemySpeedScale; }
	}

	public bool bossNeedAppear
	{
		get
		{
			// Random.Range with ints excludes the upper bound, so rv is 0 to 99. With
			// bossProbability 15, rolls 0 to 14 pass, a 15% chance; 100 or more always passes and
			// 0 or less never does.
			int rv = Random.Range(0, 100);
			return rv < bossProbability;
		}
	}

	public bool coinNeedAppear
	{
		get
		{
			// Draws an int from coinAppearTime up to, but not including, coinAppearTime +
			// coinMaxInterval. With 30, 20 and a threshold of 40, draws 30 to 39 pass, so the
			// chance is 50%. It rises as the timer advances and is certain once the threshold
			// reaches 50.
			return Random.Range(coinAppearTime, coinAppearTime + GameManager.instance.coinMaxInterval) < coinAppearThreshold;
		}
	}

	public Vector3 nearPosition
	{
		get
		{
			// Picks a random direction and a random distance in the near band around the player.
			// Clamping into worldRect can pull a point near an edge closer than the band's
			// minimum. midPosition and farPosition do the same with their own bands.
			var angle = Random.Range(-Mathf.PI, Mathf.PI);
			var d = (Vector3)new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
			d *= Random.Range(GameManager.instance.enemyCreateNearMin, GameManager.instance.enemyCreateNearMax);
			var rv = Player.GetInstance().position + d;
			rv.x = Mathf.Clamp(rv.x, worldRect.xMin, worldRect.xMax);
			rv.y = Mathf.Clamp(rv.y, worldRect.yMin, worldRect.yMax);
			return rv;
		}
	}

	public Vector3 midPosition
	{
		get
		{
			var angle = Random.Range(-Mathf.PI, Mathf.PI);
			var d = (Vector3)new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
			d *= Random.Range(GameManager.instance.enemyCreateMidMin, GameManager.instance.enemyCreateMidMax);
			var rv = Player.GetInstance().position + d;
			rv.x = Mathf.Clamp(rv.x, worldRect.xMin, worldRect.xMax);
			rv.y = Mathf.Clamp(rv.y, worldRect.yMin, worldRect.yMax);
			return rv;
		}
	}

	public Vector3 farPosition
	{
		get
		{
			var angle = Random.Range(-Mathf.PI, Mathf.PI);
			var d = (Vector3)new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
			d *= Random.Range(GameManager.instance.enemyCreateFarMin, GameManager.instance.enemyCreateFarMax);
			var rv = Player.GetInstance().position + d;
			rv.x = Mathf.Clamp(rv.x, worldRect.xMin, worldRect.xMax);
			rv.y = Mathf.Clamp(rv.y, worldRect.yMin, worldRect.yMax);
			return rv;
		}
	}

	public Vector3 randomWorldPosition
	{
		get
		{
			return new Vector2(Random.Range(worldRect.xMin, worldRect.xMax), Random.Range(worldRect.yMin, worldRect.yMax));
		}
	}

	public Vector3 randomEnemyPosition
	{
		get
		{
			return new Vector2(Random.Range(cameraRect.xMin, cameraRect.xMax), Random.Range(cameraRect.yMin, cameraRect.yMax));
		}
	}

	void Start()
	{
		// The first timed prop comes after half an interval, not a full one.
		propCreateTime = GameManager.instance.propCreateInterval / 2;
		coinAppearTime = GameManager.instance.coinMinInterval;
		// Starting one interval below zero makes the first boss roll happen after two intervals.
		// For example, with a 10 s interval the rolls fall at 20 s, 30 s and so on.
		bossCheckTime = -GameManager.instance.bossCheckInterval;
		bossProbability = GameManager.instance.bossProbability;
		enemySpeedScale = 1;
		paused = true;

		// Rect is a struct, so the padding below changes only worldRect and cameraRect keeps the
		// full view. For example, a view with x -5 and width 10, padded 1 on the left and 2 on the
		// right, gives x -4 and width 7.
		worldRect = cameraRect = Camera.main.GetWorldRect();
		worldRect.x += GameManager.instance.worldPaddingLeft;
		worldRect.y += GameManager.instance.worldPaddingBottom;
		worldRect.width -= GameManager.instance.worldPaddingLeft + GameManager.instance.worldPaddingRight;
		worldRect.height -= GameManager.instance.worldPaddingTop + GameManager.instance.worldPaddingBottom;

		enemies = GameObject.Find("Enemies").transform;
		bullets = GameObject.Find("Bullets").transform;
		coins = GameObject.Find("Coins").transform;
		props = GameObject.Find("Props").transform;
		effects = GameObject.Find("Effects").transform;
		worldCanvas = GameObject.Find("WorldCanvas").transform;

		top = GameObject.Find("Canvas/Top");
		timeText = top.GetComponentInChildren<TimeText>();
		bottom = GameObject.Find("Canvas/Bottom");
		left = GameObject.Find("Canvas/Left");
		right = GameObject.Find("Canvas/Right");
		bestScore = GameObject.Find("Canvas/Best");
		currentScore = GameObject.Find("Canvas/Current");
		bottomPanel = GameObject.Find("Canvas/BottomPanel");
		startHint = GameObject.Find("Canvas/StartHint");
		rewardButton = GameObject.Find("Canvas/Reward");

		// The scene layout is the paused-menu layout: HUD bars sit at their out positions and the
		// score panels and reward button at their in positions. The opposite positions are derived
		// from these.
		topOutPosition = top.transform.position;
		bottomOutPosition = bottom.transform.position;
		leftOutPosition = left.transform.position;
		rightOutPosition = right.transform.position;
		bestScoreInPosition = bestScore.transform.position;
		currentScoreInPosition = currentScore.transform.position;
		bottomPanelInPosition = bottomPanel.transform.position;
		rewardButtonInPosition = rewardButton.transform.position;

		var topRect = top.GetComponent<RectTransform>();
		// The top bar's in position is its height in world units lower, using sizeDelta times
		// lossyScale. The bottom, left and right bars shift inward the same way along their own
		// axes.
		topInPosition = new Vector2(topOutPosition.x, topOutPosition.y - topRect.sizeDelta.y * topRect.lossyScale.y);

		var bottomRect = bottom.GetComponent<RectTransform>();
		bottomInPosition = new Vector2(bottomOutPosition.x, bottomOutPosition.y + bottomRect.sizeDelta.y * bottomRect.lossyScale.y);

		var leftRect = left.GetComponent<RectTransform>();
		leftInPosition = new Vector2(leftOutPosition.x + leftRect.sizeDelta.x * leftRect.lossyScale.x, leftOutPosition.y);

		var rightRect = right.GetComponent<RectTransform>();
		rightInPosition = new Vector2(rightOutPosition.x - rightRect.sizeDelta.x * rightRect.lossyScale.x, rightOutPosition.y);

		// The best score leaves by mirroring across x = 0 and the current score by tripling its x,
		// so both depend on where the scene places them relative to the origin.
		bestScoreOutPosition = new Vector2(-bestScoreInPosition.x, bestScoreInPosition.y);
		currentScoreOutPosition = new Vector2(currentScoreInPosition.x * 3, currentScoreInPosition.y);

		var bottomPanelRect = bottomPanel.GetComponent<RectTransform>();
		bottomPanelOutPosition = new Vector2(bottomPanelInPosition.x, bottomPanelInPosition.y - bottomPanelRect.sizeDelta.y * bottomPanelRect.lossyScale.y);

		rewardButtonOutPosition = new Vector2(-rewardButtonInPosition.x, rewardButtonInPosition.y);

		rewardButton.SetActive(true);
		startHint.GetComponent<UnityEngine.UI.Text>().text = Localization.GetText("PlayHint");
		iTween.FadeTo(startHint, iTween.Hash("alpha", 1, "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.pingPong));

		GoogleAnalyticsV4.instance.LogScreen("Game");
		TaoLu.Gain();
	}

	void Update()
	{
		if (!paused)
		{
			enemyCreateTime += Time.deltaTime;
			// Subtracting the interval instead of zeroing keeps the leftover time. A long frame
			// still yields only one batch of enemyCreateCount enemies.
			if (enemyCreateTime > GameManager.instance.enemyCreateInterval)
			{
				enemyCreateTime -= GameManager.instance.enemyCreateInterval;
				for (int i = 0; i < GameManager.instance.enemyCreateCount; ++i)
				{
					CreateEnemy(randomEnemyPosition);
				}
			}

			propCreateTime += Time.deltaTime;
			// The timer is reduced only when CreateProp succeeds. After a rejected repeat it stays
			// over the interval, so another pick is tried on the next frame.
			if (propCreateTime > GameManager.instance.propCreateInterval && CreateProp())
				propCreateTime -= GameManager.instance.propCreateInterval;

			// Checks at most once every coinCheckInterval seconds of timer time. For example, with
			// an interval of 5 and a threshold of 0, the first check is at second 6, which becomes
			// the new threshold.
			if (coinAppearThreshold + GameManager.instance.coinCheckInterval < timeText.seconds)
			{
				coinAppearThreshold = timeText.seconds;
				if (coinNeedAppear)
				{
					// Blocks another coin for at least coinMinInterval seconds after this one.
					coinAppearTime = coinAppearThreshold + GameManager.instance.coinMinInterval;
					CreateCoinProp();
				}
			}

			bossCheckTime += Time.deltaTime;
			if (bossCheckTime > GameManager.instance.bossCheckInterval)
			{
				bossCheckTime -= GameManager.instance.bossCheckInterval;
				if (bossNeedAppear)
					CreateBoss();
			}

			// Runs on every frame while the timer reads a nonzero multiple of 100, so ShowEmoji is
			// called repeatedly during that second.
			if (timeText.seconds > 0 && timeText.seconds % 100 == 0)
				Player.GetInstance().ShowEmoji(GameManager.instance.trueManEmoji, null);
		}

		// Escape pauses a running game and quits the application from the menu.
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (!paused)
				PauseGame();
			else
				Application.Quit();
		}
	}

	GameObject top;
	GameObject bottom;
	GameObject left;
	GameObject right;
	GameObject bestScore;
	GameObject currentScore;
	GameObject bottomPanel;
	GameObject startHint;
	GameObject rewardButton;

	Vector3 topInPosition;
	Vector3 bottomInPosition;
	Vector3 leftInPosition;
	Vector3 rightInPosition;
	Vector3 bestScoreInPosition;
	Vector3 currentScoreInPosition;
	Vector3 bottomPanelInPosition;
	Vector3 rewardButtonInPosition;

	Vector3 topOutPosition;
	Vector3 bottomOutPosition;
	Vector3 leftOutPosition;
	Vector3 rightOutPosition;
	Vector3 bestScoreOutPosition;
	Vector3 currentScoreOutPosition;
	Vector3 bottomPanelOutPosition;
	Vector3 rewardButtonOutPosition;

	TimeText timeText;

	void ShowRewardButton()
	{
		if (rewardButton.activeSelf)
		{
			// The button stays unclickable while it slides; OnInUI enables it again once the menu
			// tween ends.
			rewardButton.GetComponent<UnityEngine.UI.Button>().enabled = false;
			iTween.MoveTo(rewardButton, iTween.Hash("position", rewardButtonInPosition,
													   "time", GameManager.instance.uiTweenTime,
													   "easetype", iTween.EaseType.easeOutBack));
		}
	}

	void HideRewardButton()
	{
		if (rewardButton.activeSelf)
		{
			rewardButton.GetComponent<UnityEngine.UI.Button>().enabled = false;
			iTween.MoveTo(rewardButton, iTween.Hash("position", rewardButtonOutPosition,
													   "time", GameManager.instance.uiTweenTime,
													   "easetype", iTween.EaseType.easeInBack));
		}
	}

	public void ResetRewardButton()
	{
		rewardButton.transform.position = rewardButtonOutPosition;
		rewardButton.SetActive(true);
	}

	/// <summary>
	/// Shows the menu by sliding HUD bars out and score panels in. Only the top tween carries the
	/// callback; all tweens share uiTweenTime, so OnInUI fires when the whole layout has arrived.
	/// reset travels to OnInUI through oncompleteparams.
	/// </summary>
	void InUI(bool reset = false)
	{
		switching = true;
		iTween.MoveTo(top, iTween.Hash("position", topOutPosition,
									   "time", GameManager.instance.uiTweenTime,
									   "easetype", iTween.EaseType.easeOutSine,
									   "oncomplete", "OnInUI",
									   "oncompletetarget", gameObject,
									   "oncompleteparams", reset));
		iTween.MoveTo(bottom, iTween.Hash("position", bottomOutPosition,
										  "time", GameManager.instance.uiTweenTime,
										  "easetype", iTween.EaseType.easeOutSine));
		iTween.MoveTo(left, iTween.Hash("position", leftOutPosition,
										"time", GameManager.instance.uiTweenTime,
										"easetype", iTween.EaseType.easeOutSine));
		iTween.MoveTo(right, iTween.Hash("position", rightOutPosition,
										 "time", GameManager.instance.uiTweenTime,
										 "easetype", iTween.EaseType.easeOutSine));
		iTween.MoveTo(bestScore, iTween.Hash("position", bestScoreInPosition,
											 "time", GameManager.instance.uiTweenTime,
											 "easetype", iTween.EaseType.easeOutBack));
		iTween.MoveTo(currentScore, iTween.Hash("position", currentScoreInPosition,
												"time", GameManager.instance.uiTweenTime,
												"easetype", iTween.EaseType.easeOutBack));
		iTween.MoveTo(bottomPanel, iTween.Hash("position", bottomPanelInPosition,
												"time", GameManager.instance.uiTweenTime,
												"easetype", iTween.EaseType.easeOutBack));

		if (reset)
		{
			// After a game over the button is put back at its out position and reactivated, so it
			// slides in from outside.
			ResetRewardButton();
		}

		ShowRewardButton();
	}

	void OnInUI(bool reset)
	{
		switching = false;
		rewardButton.GetComponent<UnityEngine.UI.Button>().enabled = true;

		if (reset)
		{
			timeText.Reset();
			Player.GetInstance().Reset();
			// Each pool is cleared along with its container so it keeps no entries for the
			// children just removed.
			enemies.DestroyAllChildren();
			enemyPool.Clear();
			bullets.DestroyAllChildren();
			bulletPool.Clear();
			startHint.GetComponent<UnityEngine.UI.Text>().text = Localization.GetText("PlayHint");
			GameManager.instance.ShowInterstitial();

			// On the first play the Shop scene is loaded instead of calling TaoLu.Gain.
			if (GameManager.instance.playTimes == 1)
				GoToShop();
			else
				TaoLu.Gain();
		}
		else
		{
			startHint.GetComponent<UnityEngine.UI.Text>().text = Localization.GetText("ContinueHint");
		}

		iTween.FadeTo(startHint, iTween.Hash("alpha", 1, "easetype", iTween.EaseType.easeInOutSine, "looptype", iTween.LoopType.pingPong));
	}

	void OutUI()
	{
		// Gameplay restarts at once, so spawning runs while the HUD is still sliding in.
		paused = false;
		switching = true;

		iTween.Stop(startHint);
		var color = startHint.GetComponent<UnityEngine.UI.Text>().color;
		// Stopping the ping-pong fade leaves the hint at whatever alpha it had, so the alpha is
		// forced to 0.
		startHint.GetComponent<UnityEngine.UI.Text>().color = new Color(color.r, color.g, color.b, 0);
		HideRewardButton();

		iTween.MoveTo(top, iTween.Hash("position", topInPosition,
									   "time", GameManager.instance.uiTweenTime,
									   "easetype", iTween.EaseType.easeInSine,
									   "oncomplete", "OnOutUI",
									   "oncompletetarget", gameObject));
		iTween.MoveTo(bottom, iTween.Hash("position", bottomInPosition,
										  "time", GameManager.instance.uiTweenTime,
										  "easetype", iTween.EaseType.easeInSine));
		iTween.MoveTo(left, iTween.Hash("position", leftInPosition,
										"time", GameManager.instance.uiTweenTime,
										"easetype", iTween.EaseType.easeInSine));
		iTween.MoveTo(right, iTween.Hash("position", rightInPosition,
										 "time", GameManager.instance.uiTweenTime,
										 "easetype", iTween.EaseType.easeInSine));
		iTween.MoveTo(bestScore, iTween.Hash("position", bestScoreOutPosition,
											 "time", GameManager.instance.uiTweenTime,
											 "easetype", iTween.EaseType.easeInBack));
		iTween.MoveTo(currentScore, iTween.Hash("position", currentScoreOutPosition,
												"time", GameManager.instance.uiTweenTime,
												"easetype", iTween.EaseType.easeInBack));
		iTween.MoveTo(bottomPanel, iTween.Hash("position", bottomPanelOutPosition,
												"time", GameManager.instance.uiTweenTime,
												"easetype", iTween.EaseType.easeInBack));
	}

	void OnOutUI()
	{
		switching = false;
		GameManager.instance.UpdateScore(0);
	}

	public Enemy CreateEnemy(Vector3 position)
	{
		Enemy rv;
		// Pooled enemies are only reactivated here; Create then positions and initializes every
		// enemy, new or reused.
		if (enemyPool.Count > 0)
		{
			rv = enemyPool.Pop() as Enemy;
			rv.gameObject.SetActive(true);
		}
		else
		{
			var enemy = Instantiate(GameManager.instance.enemyPrefab) as GameObject;
			enemy.transform.SetParent(enemies);
			enemy.name = GameManager.instance.enemyPrefab.name;
			rv = enemy.GetComponent<Enemy>();
		}

		rv.Create(position);
		return rv;
	}

	/// <summary>
	/// Only pushes the enemy and does not deactivate it. Pushing the same enemy twice would let two
	/// later CreateEnemy calls return one object.
	/// </summary>
	public void RecycleEnemy(Enemy enemy)
	{
		enemyPool.Push(enemy);
	}

	public Bullet CreateBullet(Vector3 position, float speed, float angle, float lifeTime, System.Action<Rigidbody2D> motion = null)
	{
		// angle is in degrees, measured from +x. For example, 90° at speed 3 gives a velocity of
		// (0, 3).
		var v = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
		v *= speed;
		return CreateBullet(position, v, lifeTime, motion);
	}

	public Bullet CreateBullet(Vector3 position, Vector2 velocity, float lifeTime, System.Action<Rigidbody2D> motion = null)
	{
		Bullet rv;
		if (bulletPool.Count > 0)
		{
			rv = bulletPool.Pop() as Bullet;
			rv.gameObject.SetActive(true);
		}
		else
		{
			var bullet = Instantiate(GameManager.instance.bulletPrefab) as GameObject;
			bullet.transform.SetParent(bullets);
			bullet.name = GameManager.instance.bulletPrefab.name;
			rv = bullet.GetComponent<Bullet>();
		}

		rv.Create(position, velocity, lifeTime, motion);
		return rv;
	}

	public void RecycleBullet(Bullet bullet)
	{
		bulletPool.Push(bullet);
	}

	public void CreateBoss()
	{
		// Bosses are neither pooled nor parented to a container, so the container clears in
		// ExitGame and OnInUI do not reach them.
		Instantiate(GameManager.instance.randomBoss);
	}

	public GameObject CreateEffect(GameObject effectPrefab, Vector3 position)
	{
		var rv = Instantiate(effectPrefab) as GameObject;
		rv.name = effectPrefab.name;
		rv.transform.SetParent(effects);
		rv.transform.position = position;
		return rv;
	}

	public GameObject CreateEffect(GameObject effectPrefab, Vector3 position, float rotation)
	{
		var rv =  CreateEffect(effectPrefab, position);
		rv.transform.rotation = Quaternion.Euler(0, 0, rotation);
		return rv;
	}

	public Coin CreateCoin(Vector3 position)
	{
		Coin rv;
		if (coinPool.Count > 0)
		{
			rv = coinPool.Pop();
			rv.gameObject.SetActive(true);
		}
		else
		{
			var coin = Instantiate(GameManager.instance.coinPrefab) as GameObject;
			coin.name = GameManager.instance.coinPrefab.name;
			coin.transform.SetParent(coins);
			rv = coin.GetComponent<Coin>();
		}

		rv.Create(position);
		// Coins are counted when spawned, not when picked up.
		++gainCoins;
		return rv;
	}

	public void RecycleCoin(Coin coin)
	{
		coinPool.Push(coin);
	}

	public bool CreateProp()
	{
		var index = GameManager.instance.randomPropIndex;
		// Rejects a pick equal to the previous one, unless it is the test prop, and returns false
		// so the caller can retry.
		if (index != GameManager.instance.testProp && index == lastCreatePropIndex)//连续出现的概率低
			return false;

		lastCreatePropIndex = index;
		CreateProp(index);
		return true;
	}

	public void CreateCoinProp()
	{
		// Coin props always use index 0 and bypass the repeat check and lastCreatePropIndex.
		CreateProp(0);
	}

	public void CreateProp(int index)
	{
		var prop = Instantiate(GameManager.instance.propPrefabs[index]) as GameObject;
		prop.transform.SetParent(props);
		prop.transform.position = randomWorldPosition;
		// Each prop raises the boss chance by bossCheckInterval points until OnPropActivate takes
		// it back. With a base of 10 and an interval of 5, two unactivated props give 20.
		bossProbability += GameManager.instance.bossCheckInterval;
	}

	public void CreateCoinHint(Vector3 position, int gainCoins)
	{
		CoinHint rv;
		if (coinHintPool.Count > 0)
		{
			rv = coinHintPool.Pop();
			rv.gameObject.SetActive(true);
		}
		else
		{
			var coinHintObject = Instantiate(GameManager.instance.coinHintPrefab) as GameObject;
			rv = coinHintObject.GetComponent<CoinHint>();
			// Passing false keeps the prefab's local layout under the world canvas instead of
			// preserving its world position.
			rv.transform.SetParent(worldCanvas, false);
		}

		GameManager.instance.PlaySound("coin", 1f);
		rv.Create(position, gainCoins);
	}

	public void RecycleCoinHint(CoinHint coinHint)
	{
		// Unlike enemies, bullets and coins, a coin hint is deactivated and reset here before it
		// is pooled.
		coinHint.gameObject.SetActive(false);
		coinHint.Reset();
		coinHintPool.Push(coinHint);
	}

	public void OnPropActivate()
	{
		bossProbability -= GameManager.instance.bossCheckInterval;
	}

	public void PauseGame()
	{
		if (!paused && !switching)
		{
			paused = true;
			InUI();
		}
	}

	public void ResumeGame()
	{
		if (paused && !switching)
		{
			OutUI();
		}
	}

	public void ReliveGame()
	{
		Player.GetInstance().alive = true;
		// Does nothing unless the game is paused and no slide is running.
		ResumeGame();
	}

	public void GameOver()
	{
		if (!paused)
		{
			// Setting paused stops spawning immediately; ExitGame runs only when the dead emoji
			// calls back.
			Player.GetInstance().ShowEmoji(GameManager.instance.deadEmoji, ExitGame);
			paused = true;
		}
	}

	private void ExitGame()
	{
		Player.GetInstance().alive = false;
		enemyCreateTime = 0;
		// Puts the spawn timers and boss chance back to their Start values. coinAppearThreshold is
		// also zeroed so coin checks follow the reset timer.
		propCreateTime = GameManager.instance.propCreateInterval / 2;
		lastCreatePropIndex = -1;
		coinAppearThreshold = 0;
		coinAppearTime = GameManager.instance.coinMinInterval;
		bossCheckTime = -GameManager.instance.bossCheckInterval;
		bossProbability = GameManager.instance.bossProbability;
		enemySpeedScale = 1;
		EliminateAllEnemies();
		EliminateAllBullets();

		coins.DestroyAllChildren();
		coinPool.Clear();
		props.DestroyAllChildren();
		effects.DestroyAllChildren();

		StartCoroutine(WillExitGame());
	}

	private IEnumerator WillExitGame()
	{
		// The coins are reported only after exitGameDelay, and the counter is zeroed before the
		// menu returns.
		yield return new WaitForSeconds(GameManager.instance.exitGameDelay);
		GameManager.instance.OnGameOver(gainCoins);
		gainCoins = 0;
		InUI(true);
	}

	private void EliminateAllEnemies()
	{
		// Walks every child of the container, including inactive pooled enemies, and calls
		// Die(false) on each.
		for (int i = 0; i < enemies.childCount; ++i)
		{
			var enemy = enemies.GetChild(i).GetComponent<Enemy>();
			enemy.Die(false);
		}
	}

	private void EliminateAllBullets()
	{
		for (int i = 0; i < bullets.childCount; ++i)
		{
			var bullet = bullets.GetChild(i).GetComponent<Bullet>();
			bullet.Die(false);
		}
	}

	public void GoToShop()
	{
		SceneManager.LoadScene("Shop");
	}

	public void GoToDebug()
	{
		SceneManager.LoadScene("Debug");
	}

	int coinClickCount = 0;
	public void OnCoinClick()
	{
		// The counter is never reset, so the Debug scene loads on the click after
		// debugModeThreshold clicks; a threshold of 5 means the sixth.
		if (++coinClickCount > GameManager.instance.debugModeThreshold)
			GoToDebug();
	}
}
