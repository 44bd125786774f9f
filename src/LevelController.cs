using System;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/*
	Controller for level logic which initializes the level and controls the game conditions.
	This will start the game and handle player turns.

	The bug pool is to speed instantiation of objects. When balls are placed in a hole, they are simply
	deactivated. The next time a bug is spawned, it reuses an inactive ball from the pool. The pool bug count
	can be changed on run-time.
*/
public class LevelController : MonoBehaviour {

	// Units center-to-center from which a collision on a bug is considered a "baby" collision
	public float babyThreshold = 30f;
	// Threshold speed which determines whether each ball in the scene has stopped
	public float ballStoppedThreshold = 1f;
	// Number of bugs to allow in scene at one time
	public int bunnyPoolSize = 1024;
	// Indicates whether this is a one or two player game
	public bool isSinglePlayer = true;

	public Rigidbody cueBallRb;
	public ParticleSystem recyclerPS;
	private ParticleSystem.MainModule recyclerPSMain;

	private float nextBallStopCheckTime;

	public bool turnReady = true;
	public bool turnShouldChange;

	// Pool of bugs populating the bunny pool size
	private Bunny[] bunnyPool;
	public Material[] bunnyMaterials;
	public Color[] bunnyColors;
	public Bunny bunnyPrefab;
	public int[] ballCount;
	private int nextBunnyIndex;

	public static LevelController instance = null;

	public GameObject playerPanel;
	public Text playerTitle;
	public Text playerSubtitle;
	
	public int currentPlayerIndex;
	public const int UNDECIDED = 0;
	public const int SOLID = 1;
	public const int STRIPE = 2;
	public Player[] players;

	public bool gameOver;
	public Canvas mainCanvas;
	public Text gameOverTitle;
	public Text gameOverSubtitle;
	public GameObject gameOverPanel;
	public Text topMessagePrefab;
	public Transform topMessageContainer;

	public Text playerFader;

	public string[] suiteNames;

	public float nextTurnReadyTime;
	bool scratch;

	public AudioClip[] bunnyClips;
	int bunniesPlaying;
	int maxBunniesPlaying = 8;

	public BunnyStart[] randomizedStartPositions;


	public Transform table;

	public void SetSinglePlayer() {
		isSinglePlayer = true;
	}

	public void SetTwoPlayer() {
		isSinglePlayer = false;
	}

	private void OnEnable() {
		// Initialize instance
		instance = this;
	}

	private void OnDisable() {
		if (instance == this) {
			instance = null;
		}
	}

	void Awake () {
		isSinglePlayer = PlayerPrefs.GetInt("isSinglePlayer", 1) == 1;

		PopulatePool();

		ShuffleStartPositions();

		InitPlayers();
	}
	
	// Use this for initialization
	void Start () {
		recyclerPSMain = recyclerPS.main;
		cueBallRb.gameObject.SetActive(true);

		// Runs after Awake has filled the pool and players, so StartNextTurn can read players and
		// ball counts.
		StartNextTurn();
	}

	void Update() {
		if (!gameOver) {
			if (!turnReady) {
				// Fallback: the turn starts nextTurnReadyTime after the shot (3 seconds) even if
				// balls are still rolling.
				if (Time.time > nextTurnReadyTime) {
					StartNextTurn();
				}
			}
			if (!turnReady) {
				if (Time.time > nextBallStopCheckTime) {
					// Ball speeds are polled at most twice a second because the check walks the
					// whole pool.
					nextBallStopCheckTime = Time.time + 0.5f;
					if (CheckBallsStopped()) {
						StartNextTurn();
					}
				}
			}
		}
		if (Input.GetKeyDown(KeyCode.M)) {
			MainMenu();
		}
		if (Input.GetKeyDown(KeyCode.R)) {
			PlayAgain();
		}
	}

	public void StartNextTurn() {
		Debug.Log("next turn");

		// A scratch forces a turn change even if a correct ball was sunk later in the same shot.
		if (scratch) {
			turnShouldChange = true;
		}
		scratch = false;

		if (turnShouldChange) {
			// Advances cyclically, so with two players index 1 wraps back to 0; with one player it
			// always stays 0.
			currentPlayerIndex = (currentPlayerIndex + 1) % players.Length;
			turnShouldChange = false;
		}
		Player p = players[currentPlayerIndex];

		if (isSinglePlayer) {
			playerFader.gameObject.SetActive(false);
		} else {
			playerFader.gameObject.SetActive(true);
			playerFader.text = p.playerName;
			UIAlphaFader uif = playerFader.GetComponent<UIAlphaFader>();
			uif.transitionTime = 1f;
			uif.SetCurrentAlpha(1f);
		}

		if (isSinglePlayer) {
			playerTitle.gameObject.SetActive(false);
		} else {
			playerTitle.text = p.playerName;
		}
		int ballsInSuite = GetBallsInSuite(p.suite);
		if (p.suite == UNDECIDED) {
			playerSubtitle.text = "Push any bunny into a hole using the white cueball bunny.";
		} else if (p.suite == SOLID) {
			if (ballsInSuite > 0) {
				if (p.firstSuiteInstructions) {
					playerSubtitle.text = "Push <COLOR=RED>solid-colored</COLOR> bunnies (#1-#7) into holes.";
				} else {
					playerSubtitle.text = "Push <COLOR=RED>solid-colored</COLOR> bunnies into holes.\nThe <color=black>black 8-ball bunny</color> must be the last bunny in the hole.";
					p.firstSuiteInstructions = true;
				}
			} else {
				playerSubtitle.text = "Push the <color=black>black 8-ball bunny</color> into any hole.";
			}
		} else if (p.suite == STRIPE) {
			if (ballsInSuite > 0) {
				if (p.firstSuiteInstructions) {
					playerSubtitle.text = "Push <COLOR=RED>striped</COLOR> bunnies (#9-#15) into holes";
				} else {
					playerSubtitle.text = "Push <COLOR=RED>striped</COLOR> bunnies into holes.\nThe <color=black>black 8-ball bunny</color> must be the last bunny in the hole.";
					p.firstSuiteInstructions = true;
				}
			} else {
				playerSubtitle.text = "Push the <color=black>black 8-ball bunny</color> into any hole.";
			}
		}

		playerPanel.SetActive(true);

		turnReady = true;
	}

	public bool CheckBallsStopped() {
		// Return false if the cue ball is still moving
		if (cueBallRb.velocity.magnitude > ballStoppedThreshold) {
			return false;
		}
		// Return false if a bug is still moving
		for (int i = 0; i < bunnyPoolSize; i++) {
			Bunny bunny = bunnyPool[i];
			if (bunny.gameObject.activeSelf) {
				if (bunny.rb.velocity.magnitude > ballStoppedThreshold) {
					// Return false if any active ball's speed is above the threshold
					return false;
				}
			}
		}
		// Return true if the cueball and bugs have stopped
		return true;
	}

	private void PopulatePool() {
		ballCount = new int[16];
		// Reset the count of each ball number
		for (int i = 0; i < 16; i++) {
			ballCount[i] = 0;
		}

		// Allocate
		bunnyPool = new Bunny[bunnyPoolSize];

		for (int i = 0; i < bunnyPoolSize; i++) {
			Bunny newBunny = UnityEngine.Object.Instantiate(bunnyPrefab);
			newBunny.gameObject.SetActive(false);
			bunnyPool[i] = newBunny;
		}
		nextBunnyIndex = 0;
	}

	public Bunny NewBunny(int ballNumber, Vector3 position, Quaternion rotation) {
		// Take an inactive bunny from the pool
		Bunny newBunny = null;
		
		// The wrap keeps the search start in range after the last slot was taken (index equals
		// pool size).
		nextBunnyIndex = nextBunnyIndex % bunnyPoolSize;
		// Search for the next bunny in the pool...
		for (int i = nextBunnyIndex; i < bunnyPoolSize; i++) {
			if (!bunnyPool[i].gameObject.activeSelf) {
				newBunny = bunnyPool[i];
				nextBunnyIndex = i + 1;
				break;
			}
		}

		if (!newBunny) {
			// Find one to use from the start of the list to our current position
			Bunny startBunny = null;
			for (int i = 0; i < nextBunnyIndex; i++) {
				if (!bunnyPool[i].gameObject.activeSelf) {
					startBunny = bunnyPool[i];
					nextBunnyIndex = i + 1;
					break;
				}
			}

			if (startBunny) {
				newBunny = startBunny;
			}
		}

		if (newBunny != null) {
			newBunny.ballNumber = ballNumber;
			// ballNumber indexes ballCount and bunnyMaterials, so it must be 0 to 15.
			ballCount[ballNumber]++;
			newBunny.babyCollisionThreshold = babyThreshold;

			newBunny.transform.position = position;
			newBunny.transform.rotation = rotation;
			// The bunny is left inactive; activating it is up to the caller.
			newBunny.meshRenderer.sharedMaterial = bunnyMaterials[ballNumber];
		}

		return newBunny;
	}

	// Recycle a bunny back into the pool
	public void RecycleBunny(Bunny bunny) {
		// Counts must stay paired with NewBunny, or GetBallsInSuite misjudges the eight-ball rule.
		ballCount[bunny.ballNumber]--;
		bunny.gameObject.SetActive(false);
	}

	// Public method for clicking the Load Level Button
	public void PlayAgain() {
		PlayerPrefs.SetInt("runRightAway", 1);
		PlayerPrefs.Save();
		SceneManager.LoadSceneAsync(1);
	}
	public void MainMenu() {
		PlayerPrefs.SetInt("runRightAway", 0);
		PlayerPrefs.Save();
		SceneManager.LoadSceneAsync(1);
	}

	public void InitPlayers() {
		// Init players based on menu selections
		if (isSinglePlayer) {
			// Single Player
			players = new Player[1];
			players[0] = new Player();
			players[0].playerName = PlayerPrefs.GetString("player1Name", "Player 1");
		} else {
			// Two players
			players = new Player[2];
			players[0] = new Player();
			players[1] = new Player();

			players[0].playerName = PlayerPrefs.GetString("player1Name", "Player 1");
			players[1].playerName = PlayerPrefs.GetString("player2Name", "Player 2");
		}
	}

	public int oppositeSuite(int suite) {
		if (suite == SOLID) {
			return STRIPE;
		} else if (suite == STRIPE) {
			return SOLID;
		} else {
			return UNDECIDED;
		}
	}

	public void ShowTopMessage(string messageText, float lifetime=5f) {
		Text message = Instantiate(topMessagePrefab);
		message.text = messageText;
		message.GetComponent<UIAlphaFader>().transitionTime = lifetime;
		message.transform.SetParent(topMessageContainer);
		message.transform.localScale = Vector3.one;
	}

	public void SetCurrentPlayerSuite(int suite) {
		for (int i = 0; i < players.Length; i++) {
			if (i == currentPlayerIndex) {
				players[i].suite = suite;
				if (isSinglePlayer) {
					ShowTopMessage("Your bunnies are " + suiteNames[suite], 5f);
				} else {
					ShowTopMessage(players[i].playerName + ": Your bunnies are " + suiteNames[suite], 5f);
				}
			} else {
				// The other player gets the opposite group; in single player the loop has only the
				// current player.
				players[i].suite = oppositeSuite(suite);
				if (isSinglePlayer) {
					ShowTopMessage("Your bunnies are " + suiteNames[players[i].suite], 5f);
				} else {
					ShowTopMessage(players[i].playerName + ": Your bunnies are " + suiteNames[players[i].suite], 5f);

				}
			}
		}
	}

	public void EightballSunk() {
		int playerSuite = players[currentPlayerIndex].suite;
		// Sinking the eight before a group is claimed always loses.
		if (playerSuite == UNDECIDED) {
			Lose();
			return;
		}
		if (GetBallsInSuite(playerSuite) > 0) {
			Lose();
		} else {
			Win();
		}
	}

	public int GetBallsInSuite(int suite) {
		int ballsInSuite = 0;
		if (suite == UNDECIDED) {
			return 0;
		}
		// Ball 8 maps to UNDECIDED and ball 0 is skipped, so only 1-7 count as solids and 9-15 as
		// stripes.
		for (int i = 1; i < 16; i++) {
			int ballNumberSuite = UNDECIDED;
			if (i < 8) {
				ballNumberSuite = SOLID;
			} else if (i > 8) {
				ballNumberSuite = STRIPE;
			}
			if (ballNumberSuite == suite) {
				ballsInSuite += ballCount[i];
			}
		}
		return ballsInSuite;
	}

	public void CueBallHit() {
		turnReady = false;
		nextTurnReadyTime = Time.time + 3.00f;
		turnShouldChange = true;
		players[currentPlayerIndex].strokes++;
		playerPanel.SetActive(false);
	}

	public void Win() {
		Debug.Log("Win");
		turnReady = false;
		nextTurnReadyTime = Mathf.Infinity;
		gameOver = true;

		playerPanel.SetActive(false);

		Player p = players[currentPlayerIndex];
		gameOverTitle.text = p.playerName + "\nWins!";
		gameOverSubtitle.text = p.strokes.ToString() + " Pushes";
		playerFader.gameObject.SetActive(false);
		gameOverPanel.SetActive(true);
	}

	public void Lose() {
		Debug.Log("Lose");
		turnReady = false;
		nextTurnReadyTime = Mathf.Infinity;
		gameOver = true;

		playerPanel.SetActive(false);
		playerFader.gameObject.SetActive(false);

		gameOverTitle.text = players[currentPlayerIndex].playerName + "\nLoses!";
		gameOverSubtitle.text = "Don't push the <color=black>8-ball</color> bunny into the hole\nuntil your other bunnies are inside!";
		gameOverPanel.SetActive(true);
	}

	public void CueBallHoleReached() {
		scratch = true;
		turnShouldChange = true;
	}

	// Respond to a hole trigger by popping the ball
	public void HoleReached(Bunny bunny) {
		int ballNumber = bunny.ballNumber;
		// The eight ball is never recycled here and its count is not changed.
		if (ballNumber == 8) {
			// Eight ball has been sunk
			EightballSunk();
			return;
		}
		int suite = UNDECIDED;
		if (ballNumber < 8) {
			suite = SOLID;
		}
		if (ballNumber > 8) {
			suite = STRIPE;
		}

		// Position is read before recycling because the bunny is deactivated by RecycleBunny.
		Vector3 pos = bunny.transform.position;

		// Destroy/Recycle the pushed ball
		RecycleBunny(bunny);

		Player player = players[currentPlayerIndex];
		

		// The first sunk ball claims the group, so the following check always matches on that
		// shot.
		if (player.suite == UNDECIDED) {
			// First color into the hole
			SetCurrentPlayerSuite(suite);
		}
		if (suite == player.suite) {
			StartCoroutine(PlaySoundForBunny(pos));
			string message = (isSinglePlayer ? string.Empty : player.playerName + ": ") + "Your <color=#" + ColorUtility.ToHtmlStringRGB(bunnyColors[ballNumber]) + ">#" + ballNumber + " bunnies</color> are safe in the hole.";
			ShowTopMessage(message);

			// Sinking one numbered bunny clears every active bunny with that number, each with a
			// particle and sound.
			for (int i = 0; i < bunnyPoolSize; i++) {
				bunny = bunnyPool[i];
				if (bunny.ballNumber == ballNumber && bunny.gameObject.activeSelf) {
					recyclerPS.transform.position = bunny.transform.position;
					recyclerPSMain.startColor = bunnyColors[bunny.ballNumber];
					recyclerPS.Emit(1);
					StartCoroutine(PlaySoundForBunny(bunny.transform.position));
					RecycleBunny(bunny);
				}
			}

			// Player sunk a ball of the correct color, so they get to stay
			turnShouldChange = false;
			
		}
	}

	public void OutOfBounds(Bunny bunny) {
		RecycleBunny(bunny);
	}

	public IEnumerator PlaySoundForBunny(Vector3 pos) {
		yield return new WaitForSeconds(UnityEngine.Random.value * 0.25f);
		// At most 8 bunny sounds at once; extra requests are dropped, not queued.
		if (bunniesPlaying < maxBunniesPlaying) {
			bunniesPlaying++;
			float pitch = UnityEngine.Random.Range(0.8f, 1.2f);
			AudioClip clip = bunnyClips[UnityEngine.Random.Range(0, bunnyClips.Length)];
			ProcAudioSource.instance.PlayOneShot(clip, pos, 1f, pitch);
			// Clip length is divided by pitch to estimate the playing time; pitch 1.25 on a 1s clip
			// holds the slot 0.8s.
			yield return new WaitForSeconds(clip.length / pitch);
			bunniesPlaying--;
		}
	}


	void ShuffleStartPositions() {
		// Fisher-Yates shuffle of ball numbers only; the start transforms stay in place.
		for (int i = 0; i < randomizedStartPositions.Length - 1; i++) {
			// Grab two random items in the list to swap their values
			var item1 = randomizedStartPositions[i];
			var item2 = randomizedStartPositions[UnityEngine.Random.Range(i, randomizedStartPositions.Length)];

			// Swap ball numbers
			int temp = item1.ballNumber;
			item1.ballNumber = item2.ballNumber;
			item2.ballNumber = temp;
		}
	}

	public void SetBunnyPoolSize(float value) {
		Debug.Log("Set bunny pool size:  " + value);
		// The pool is allocated in Awake, so this size only affects later loops over the pool, not
		// its allocation, and is kept within it.
		bunnyPoolSize = Mathf.Min(Mathf.FloorToInt(value), bunnyPool.Length);
	}
	
	public void SetTableSize(float value) {
		Debug.Log("Set table size: " + value);

		table.localScale = new Vector3(value, 1f, value);

	}

	public void SetBabyThreshold(float value) {
		Debug.Log("Set baby threshold: " + value);

		babyThreshold = value;
	}

	public void SetInverseBabyThreshold(float value) {
		// Inverts the slider: a value of 10 gives a threshold of 50 units.
		SetBabyThreshold(60f - value);
	}

	public void ExitApplication() {
		Application.Quit();
	}
}
