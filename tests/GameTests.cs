/*
 * Plays the bunny pool game end to end through PoolScene and reads the results from
 * LevelController.instance, its players and its UI. Helpers send mouse and key input to the host,
 * send trigger and collision messages straight to objects so no real physics is needed, and stop
 * the cue ball so the turn logic can finish. Menu and option choices take effect when TwoPlayers
 * or PlayAgain loads the level again.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The pool game, played through the example's scene as the start plays it.
public class GameTests : EngineTest
{
    /// <summary>
    /// Because this runs in the constructor, every test begins on the single-player level with the
    /// menu showing.
    /// </summary>
    public GameTests() => PoolScene.Start();

    static LevelController Level => LevelController.instance;
    static Bunny[] Bunnies(int number) => Host.Find<Bunny>().Where(b => b.ballNumber == number).ToArray();
    /// <summary>
    /// Current follows currentPlayerIndex, so it changes whenever the turn passes.
    /// </summary>
    static Player Current => Level.players[Level.currentPlayerIndex];

    static void TwoPlayers()
    {
        // The single-player preference is cleared before SetTwoPlayer. The names are typed into
        // the input fields and committed with SetText, and only the PlayAgain that follows loads a
        // level with both players.
        PoolScene.singlePlayerPref.SetKeyFalse();
        Level.SetTwoPlayer();
        PoolScene.player1Name.inputField.text = "Alice";
        PoolScene.player2Name.inputField.text = "Bob";
        PoolScene.player1Name.SetText();
        PoolScene.player2Name.SetText();
        PlayAgain();
    }

    static void PlayAgain()
    {
        Level.PlayAgain();
        // Two frames pass after PlayAgain before any test reads the reloaded level.
        Host.Frame();
        Host.Frame();
    }

    // Drags from the cue ball's pixel by dragPixels to the left, then releases.
    static void Shoot(float dragPixels = 40f)
    {
        // The press, the drag and the release each get their own frame, so the controller sees the
        // button go down, the cursor move, and the button come up in turn.
        Host.SetMouse(484f, 360f);
        Host.SetKey(KeyCode.Mouse0, true);
        Host.Frame();
        Host.SetMouse(484f - dragPixels, 360f);
        Host.Frame();
        Host.SetKey(KeyCode.Mouse0, false);
        Host.Frame();
    }

    /// <summary>
    /// OnTriggerEnter is sent straight to the trigger's object with the ball's collider, so holes
    /// and the recycler work without any simulated fall.
    /// </summary>
    static void Into(Component trigger, GameObject ball) => Host.Send(trigger.gameObject, "OnTriggerEnter", ball.GetComponent<Collider>());
    /// <summary>
    /// Always sinks the first bunny found with that number.
    /// </summary>
    static void Sink(int number) => Into(PoolScene.hole, Bunnies(number)[0].gameObject);

    static void Settle()
    {
        // Running 0.6 s on its own leaves the turn pending while the cue ball still moves, which
        // is why its velocity is zeroed first.
        Level.cueBallRb.velocity = Vector3.zero;
        Host.Run(0.6f);
    }

    /// <summary>
    /// The other party is a bunny of a different number: 2, or 1 when the hit bunny is itself a 2.
    /// Its x speed is the relative velocity that decides whether a baby spawns.
    /// </summary>
    static void Hit(Bunny bunny, float speed) => Host.Send(bunny.gameObject, "OnCollisionEnter",
        new Collision { gameObject = Bunnies(bunny.ballNumber == 1 ? 2 : 1)[0].gameObject, relativeVelocity = new Vector3(speed, 0f, 0f) });

    [Fact]
    public void ALevelStartsWithFifteenShuffledBunniesTheCueBallAndTheFirstInstructions()
    {
        var spots = Level.randomizedStartPositions;
        // Numbers 1 to 15 each appear exactly once, in an order other than sorted. EngineTest
        // seeds Random with 7, so the shuffle is the same every run.
        Assert.Equal(Enumerable.Range(1, 15), spots.Select(s => s.ballNumber).OrderBy(n => n));
        Assert.NotEqual(Enumerable.Range(1, 15), spots.Select(s => s.ballNumber));
        foreach (var spot in spots)
            Assert.Equal(spot.transform.position, Bunnies(spot.ballNumber).Single().transform.position);
        // With an infinite threshold, no hit can ever give the eight a baby.
        Assert.Equal(Mathf.Infinity, Bunnies(8)[0].babyCollisionThreshold);
        Assert.True(Level.cueBallRb.gameObject.activeSelf);
        Assert.Equal("Player 1", Level.players.Single().playerName);
        Assert.False(Level.playerTitle.gameObject.activeSelf);
        Assert.Equal("Push any bunny into a hole using the white cueball bunny.", Level.playerSubtitle.text);
        Assert.True(Level.turnReady);
    }

    [Fact]
    public void ADragShootsTheCueBallAwayFromTheMouseAndAShortOneCancels()
    {
        // An 8 px drag cancels the shot: no velocity, the panel stays up, and no stroke is
        // counted.
        Shoot(8f);
        Assert.Equal(Vector3.zero, Level.cueBallRb.velocity);
        Assert.True(Level.playerPanel.activeSelf);
        Assert.Equal(0, Current.strokes);

        Shoot();
        // The default 40 px drag to the left sends the cue ball the other way, along +x at 30.
        Assert.Equal(30f, Level.cueBallRb.velocity.x, 3);
        Assert.Equal(0f, Level.cueBallRb.velocity.z, 3);
        Assert.False(Level.playerPanel.activeSelf);
        Assert.Equal(1, Current.strokes);
        Assert.False(Level.cueBallRb.GetComponent<LineRenderer>().enabled);
    }

    [Fact]
    public void TheTurnPassesOnceTheBallsStopOrThreeSecondsAfterTheShot()
    {
        TwoPlayers();
        Assert.Equal("Alice", Level.playerFader.text);
        Shoot();
        // 0.6 s after the shot the ball is still moving, so the turn waits until Settle stops it.
        // Then Bob's name appears in the fader and the title.
        Host.Run(0.6f);
        Assert.False(Level.turnReady);
        Settle();
        Assert.True(Level.turnReady);
        Assert.Equal("Bob", Current.playerName);
        Assert.Equal("Bob", Level.playerFader.text);
        Assert.Equal("Bob", Level.playerTitle.text);

        Shoot();
        // Left moving, the turn is still pending at 2.8 s and has passed by 3.1 s, because of the
        // three-second limit.
        Host.Run(2.8f);
        Assert.False(Level.turnReady);
        Host.Run(0.3f);
        Assert.True(Level.turnReady);
        Assert.Equal("Alice", Current.playerName);
    }

    [Fact]
    public void AHardHitGivesABabyOfTheSameNumberWithACooldownButNeverForTheEight()
    {
        var bunny = Bunnies(5)[0];
        // 59 falls under the default threshold of 60, and 61 goes over it. The second 61 comes
        // right after the first and lands in the cooldown. After 0.6 s another hit spawns a third
        // bunny.
        Hit(bunny, 59f);
        Assert.Single(Bunnies(5));
        Hit(bunny, 61f);
        Hit(bunny, 61f);
        Assert.Equal(2, Bunnies(5).Length);
        Assert.Equal(bunny.transform.position, Bunnies(5)[1].transform.position);
        Host.Run(0.6f);
        Hit(bunny, 61f);
        Assert.Equal(3, Bunnies(5).Length);
        Assert.Equal(3, Level.ballCount[5]);

        Hit(Bunnies(8)[0], 1000f);
        Assert.Single(Bunnies(8));
    }

    [Fact]
    public void TheFirstSinkClaimsAGroupAndAnOwnBunnyClearsItsNumberAndKeepsTheTurn()
    {
        TwoPlayers();
        // Nine extra 3s put ten on the table. Sinking one removes all of them, and the other nine
        // turn into recycler particles.
        for (int i = 0; i < 9; i++) Level.NewBunny(3, Vector3.zero, Quaternion.identity).gameObject.SetActive(true);
        Shoot();
        Sink(3);
        // The first sink claims Alice's group from the number she sank, and Bob gets the other
        // one.
        Assert.Equal(LevelController.SOLID, Level.players[0].suite);
        Assert.Equal(LevelController.STRIPE, Level.players[1].suite);
        Assert.Equal(new[] { "Alice: Your bunnies are solids", "Bob: Your bunnies are stripes", "Alice: Your <color=#FF0000>#3 bunnies</color> are safe in the hole." },
            Level.topMessageContainer.GetComponentsText());
        Assert.Empty(Bunnies(3));
        Assert.Equal(0, Level.ballCount[3]);
        Assert.Equal(9, Level.recyclerPS.particleCount);
        Settle();
        Assert.Equal(8, Host.played.Count);
        // Sinking her own bunny lets Alice keep the turn. Sinking a 9, one of Bob's stripes, then
        // passes the turn to Bob.
        Assert.Equal("Alice", Current.playerName);

        Shoot();
        Sink(9);
        Settle();
        Assert.Equal("Bob", Current.playerName);
    }

    [Fact]
    public void AScratchPutsTheCueBallBackAtRestAndPassesTheTurn()
    {
        TwoPlayers();
        Shoot();
        Sink(1);
        // The cue ball going into the hole or the recycler puts it back at (0,3,0) at rest. The
        // turn passes even though a bunny was sunk on the same shot.
        Into(PoolScene.hole, Level.cueBallRb.gameObject);
        Assert.Equal(new Vector3(0f, 3f, 0f), Level.cueBallRb.position);
        Assert.Equal(Vector3.zero, Level.cueBallRb.velocity);
        Settle();
        Assert.Equal("Bob", Current.playerName);

        Shoot();
        Into(PoolScene.recycler, Level.cueBallRb.gameObject);
        Assert.Equal(new Vector3(0f, 3f, 0f), Level.cueBallRb.position);
        Settle();
        Assert.Equal("Alice", Current.playerName);
    }

    [Fact]
    public void ABunnyOffTheTableIsRecycledASecondLaterAndTheEightGoesBackToTheCentre()
    {
        var twelve = Bunnies(12)[0].gameObject;
        // Entering the recycler twice still recycles the twelve only once. It stays active at 0.9
        // s, is gone by 1.1 s, and its count drops to 0.
        Into(PoolScene.recycler, twelve);
        Into(PoolScene.recycler, twelve);
        Host.Run(0.9f);
        Assert.True(twelve.activeSelf);
        Host.Run(0.2f);
        Assert.False(twelve.activeSelf);
        Assert.Equal(0, Level.ballCount[12]);

        var eight = Bunnies(8)[0];
        eight.rb.velocity = Vector3.one;
        // The eight is not recycled. After the delay it comes back to (0,3,0) with its velocity
        // cleared.
        Into(PoolScene.recycler, eight.gameObject);
        Host.Run(1.5f);
        Assert.True(eight.gameObject.activeSelf);
        Assert.Equal(new Vector3(0f, 3f, 0f), eight.transform.position);
        Assert.Equal(Vector3.zero, eight.rb.velocity);
    }

    [Fact]
    public void TheEightBallLosesBeforeAGroupOrWithBunniesOfItLeftAndWinsLast()
    {
        // Sinking the eight loses while no group is claimed, or while the player's group still has
        // bunnies left. Sinking 1 to 7 first makes it a win for the single push.
        Sink(8);
        Assert.Equal("Player 1\nLoses!", Level.gameOverTitle.text);
        Assert.True(Level.gameOverPanel.activeSelf);

        PlayAgain();
        Sink(1);
        Sink(8);
        Assert.Equal("Player 1\nLoses!", Level.gameOverTitle.text);

        PlayAgain();
        Shoot();
        foreach (int n in new[] { 1, 2, 3, 4, 5, 6, 7, 8 }) Sink(n);
        Assert.Equal("Player 1\nWins!", Level.gameOverTitle.text);
        Assert.Equal("1 Pushes", Level.gameOverSubtitle.text);
        Assert.False(Level.playerPanel.activeSelf);
    }

    [Fact]
    public void RPlaysAgainWithoutTheMenuMGoesBackToItAndTheMenuChoicesTakeEffectAtTheNextLoad()
    {
        Assert.True(PoolScene.menu.activeSelf);
        TwoPlayers();
        Assert.False(PoolScene.menu.activeSelf);
        Assert.Equal(new[] { "Alice", "Bob" }, Level.players.Select(p => p.playerName));

        // M is held over two frames and opens the menu with the typed names kept. R is held the
        // same way and plays again with both players, without the menu.
        Host.SetKey(KeyCode.M, true);
        Host.Frame();
        Host.Frame();
        Assert.True(PoolScene.menu.activeSelf);
        Assert.Equal("Alice", PoolScene.player1Name.inputField.text);
        Host.SetKey(KeyCode.M, false);
        Host.SetKey(KeyCode.R, true);
        Host.Frame();
        Host.Frame();
        Assert.False(PoolScene.menu.activeSelf);
        Assert.Equal(2, Level.players.Length);
    }

    [Fact]
    public void OptionsLoadTheirSavedValuesIntoTheLevelAndSaveThemOnClose()
    {
        // The threshold slider is subtracted from 60: 0 gives 60 and 10 gives 50.
        Assert.Equal(new[] { 256f, 1f, 0f }, new[] { PoolScene.poolSlider.value, PoolScene.tableSlider.value, PoolScene.thresholdSlider.value });
        Assert.Equal(256, Level.bunnyPoolSize);
        Assert.Equal(60f, Level.babyThreshold);
        Assert.Equal("Bunnies: 256", PoolScene.poolSlider.GetComponentInChildren<CopySliderValue>().text.text);

        PoolScene.poolSlider.value = 100f;
        PoolScene.tableSlider.value = 1.55f;
        PoolScene.thresholdSlider.value = 10f;
        Host.Frame();
        Assert.Equal(100, Level.bunnyPoolSize);
        // The table slider scales the table in x and z only, and its label shows one decimal.
        Assert.Equal(new Vector3(1.55f, 1f, 1.55f), Level.table.localScale);
        Assert.Equal(50f, Level.babyThreshold);
        Assert.Equal("Table size: 1.5", PoolScene.tableSlider.GetComponentInChildren<CopySliderValue>().text.text);

        // Deactivating the options panel saves the sliders. The reloaded level reads them back and
        // gives new bunnies the threshold of 50.
        PoolScene.options.SetActive(false);
        PlayAgain();
        Assert.Equal(new[] { 100f, 1.55f, 10f }, new[] { PoolScene.poolSlider.value, PoolScene.tableSlider.value, PoolScene.thresholdSlider.value });
        Assert.Equal(50f, Bunnies(1)[0].babyCollisionThreshold);
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        Level.ExitApplication();
        // Quitting only sets a flag on the host, which the test reads back.
        Assert.True(Host.quitRequested);
    }

    [Fact]
    public void NewBunnyTakesTheNextFreeSlotWrapsAroundThePoolAndGivesNoneWhenItIsFull()
    {
        Level.SetBunnyPoolSize(100000);
        Level.CheckBallsStopped();
        Level.SetBunnyPoolSize(17);
        var first = Level.NewBunny(2, Vector3.zero, Quaternion.identity);
        first.gameObject.SetActive(true);
        var freed = Bunnies(3)[0];
        Level.RecycleBunny(freed);
        // The freed 3 is skipped because the search for a free slot carries on past the last one
        // used. Only after that does it wrap around to the freed slot, and once every slot is
        // active it gives null.
        var second = Level.NewBunny(2, Vector3.zero, Quaternion.identity);
        Assert.NotSame(freed, second);
        second.gameObject.SetActive(true);
        Assert.Same(freed, Level.NewBunny(4, Vector3.zero, Quaternion.identity));
        freed.gameObject.SetActive(true);
        Assert.Null(Level.NewBunny(4, Vector3.zero, Quaternion.identity));
        // The original 2 plus the two new ones make three.
        Assert.Equal(3, Level.ballCount[2]);
    }

    [Fact]
    public void SinkingAStripeFirstClaimsStripesAndEachGroupCountsOnlyItsOwnNumbers()
    {
        // In single player the messages carry no name prefix. The added eight counts in neither
        // group, so stripes drop to 6 after the 9 is sunk and solids stay at 7.
        Assert.Equal(7, Level.GetBallsInSuite(LevelController.SOLID));
        Level.NewBunny(8, Vector3.zero, Quaternion.identity).gameObject.SetActive(true);
        Sink(9);
        Assert.Equal(LevelController.STRIPE, Current.suite);
        Assert.Equal(new[] { "Your bunnies are stripes", "Your <color=#FFD900>#9 bunnies</color> are safe in the hole." }, Level.topMessageContainer.GetComponentsText());
        Assert.Equal(6, Level.GetBallsInSuite(LevelController.STRIPE));
        Assert.Equal(7, Level.GetBallsInSuite(LevelController.SOLID));
        Assert.Equal(0, Level.GetBallsInSuite(LevelController.UNDECIDED));
    }
}

static class TextsOf
{
    /// <summary>
    /// Reads the Text of each child in child order. A child without a Text component makes this
    /// throw a NullReferenceException.
    /// </summary>
    public static string[] GetComponentsText(this Transform container) =>
        Enumerable.Range(0, container.childCount).Select(i => container.GetChild(i).GetComponent<Text>().text).ToArray();
}
