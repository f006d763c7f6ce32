// Each job of the game's scripts, played in the example's scenes through the stand-in's frames,
// messages and contacts. The engine's state is static, so the tests run one at a time.
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test begins with Open, which resets timeScale and saved data while the load clears the
/// objects, but Engine.time and the frame counter carry over from earlier tests.
/// </summary>
public class GameTests
{
    // Loads and builds the scene; its scripts start with the next frame.
    static PlayerController Open(string scene)
    {
        // A previous test can end with the game frozen at timeScale 0, which would make every
        // deltaTime zero.
        Time.timeScale = 1;
        PlayerPrefs.DeleteAll();
        Engine.SceneLoaded = Scenes.Build;
        SceneManager.LoadScene(scene);
        // Frame(0) applies the load and builds the objects with deltaTime 0; Start runs only in
        // the caller's next frame, so fields set before that frame are what Start sees.
        Engine.Frame(0);
        return GameObject.Find("Ball").GetComponent<PlayerController>();
    }

    static void Touch(string name)
    {
        Engine.Contact(GameObject.Find("Ball"), GameObject.Find(name));
    }

    static Color ColorOf(string name)
    {
        return GameObject.Find(name).GetComponent<Renderer>().sharedMaterial.color;
    }

    static T Get<T>(string name)
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    static readonly Color gold = new Color(1f, 0.88f, 0f, 1f);

    [Fact]
    public void BackgroundMusic_StartPlaysTheTrackUnlessItAlreadyPlays()
    {
        Open("Level 1");
        Engine.Frame(0.1f);
        Assert.True(Get<AudioSource>("Background Music").isPlaying);

        // Already playing, as through Play On Awake: Start leaves the 60 s track running.
        Open("Level 1");
        // PlayDelayed(0) sets the end 60 s ahead; Frame(30) runs Start at 30 s, and after 61 s the
        // track has ended, which holds only if Start did not play it again, since a restart at 30
        // s would run to 90 s.
        Get<AudioSource>("Background Music").PlayDelayed(0);
        Engine.Frame(30);
        Engine.Frame(31);
        Assert.False(Get<AudioSource>("Background Music").isPlaying);
    }

    [Fact]
    public void Camera_KeepsItsOffsetAndStopsWithAFallSoundBelowMinusTen()
    {
        PlayerController player = Open("Level 1");
        Transform camera = GameObject.Find("Camera").transform;
        Engine.Frame(0.1f);
        // The ball starts at (0, 0.5, 0), giving an offset of (0, 11.5, -11.5); the ball at (3,
        // 0.5, 4) plus that offset gives (3, 12, -7.5).
        Assert.Equal(new Vector3(0, 12, -11.5f), camera.position);

        player.transform.position = new Vector3(3, 0.5f, 4);
        Engine.Frame(0.1f);
        Assert.Equal(new Vector3(3, 12, -7.5f), camera.position);

        player.transform.position = new Vector3(3, -20, 4);
        Engine.Frame(0.1f);
        // At y -20 the camera no longer follows and keeps its last position while the fall sound
        // plays.
        Assert.Equal(new Vector3(3, 12, -7.5f), camera.position);
        Assert.True(camera.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void Pickups_CoinsSpinAboutXAndKeysAboutY()
    {
        Open("Level 1");
        Engine.Frame(0.5f);
        Engine.Frame(0.5f);

        // Two frames of 0.5 s add 90 degrees in all, so each spins at 90 degrees a second, the
        // coin about x and the key about y.
        Assert.Equal(new Vector3(90, 0, 0), GameObject.Find("Coin 1").transform.eulerAngles);
        Assert.Equal(new Vector3(0, 90, 0), GameObject.Find("Key").transform.eulerAngles);
    }

    [Fact]
    public void Rolling_OnMoveThenFixedUpdatePushesTheBallByMovementTimesSpeed()
    {
        PlayerController player = Open("Level 1");
        player.gameObject.SendMessage("OnMove", new InputValue(new Vector2(1, 0)));
        Engine.Frame(0.5f);

        // FixedUpdate pushes with (1, 0, 0) times speed 10 scaled by deltaTime 0.5, giving
        // velocity 5; the frame then moves the ball by 5 × 0.5 = 2.5.
        Assert.Equal(new Vector3(5, 0, 0), player.GetComponent<Rigidbody>().velocity);
        Assert.Equal(new Vector3(2.5f, 0.5f, 0), player.transform.position);
    }

    [Fact]
    public void Coins_TouchingCoinsCountsThemAndTheLastShowsTheCollectText()
    {
        PlayerController player = Open("Level 1");
        Engine.Frame(0.1f);
        Touch("Coin 1");

        Assert.Equal("1/2", player.countText.text);
        // Find skips inactive objects, so null shows the coin is out of play.
        Assert.Null(GameObject.Find("Coin 1"));
        Assert.True(player.GetComponent<AudioSource>().isPlaying);
        Assert.False(player.collectTextObject.activeSelf);

        Touch("Coin 2");
        Assert.Equal("2/2", player.countText.text);
        Assert.True(player.collectTextObject.activeSelf);
    }

    [Fact]
    public void Keys_AKeyOpensTheLockWhichStaysOpenAfterSpendingIt()
    {
        PlayerController player = Open("Level 1");
        Engine.Frame(0.1f);
        Touch("Key");
        Assert.Null(GameObject.Find("Key"));
        Assert.Equal("x1", player.keysText.text);
        Assert.True(player.keysTextImage.GetComponent<Image>().enabled);

        // The frame lets the lock react to the key before the touch; after the touch it stays a
        // trigger although the count is back to x0.
        Engine.Frame(0.1f);
        Assert.True(Get<BoxCollider>("Lock").isTrigger);
        Touch("Lock");
        Assert.True(Get<AudioSource>("Lock").isPlaying);
        Assert.Equal(new Color(1f, 0.7f, 0f, 0.3f), ColorOf("Lock"));
        Assert.Equal("x0", player.keysText.text);

        Engine.Frame(0.1f);
        Assert.True(Get<BoxCollider>("Lock").isTrigger);
    }

    [Theory]
    [InlineData("", false, 0.3f)]
    [InlineData("Coins Collected", true, 1f)]
    public void HubLock_IsSolidOnceEnoughLevelsAreFinished(string level1Status, bool solid, float alpha)
    {
        Open("Hub");
        // Set after Open but before the frame that runs Start, so Start reads this status.
        PlayerPrefs.SetString("Level 1", level1Status);
        Engine.Frame(0.1f);

        Assert.Equal(solid, Get<BoxCollider>("Lock").enabled);
        Assert.Equal(new Color(1f, 0.7f, 0f, alpha), ColorOf("Lock"));
    }

    [Fact]
    public void Timer_CountsDownTurnsRedThenFreezesAndReloadsTheLevel()
    {
        PlayerController player = Open("Level 1");
        player.time = 21;
        Engine.Frame(0.5f);
        // The text has three integer digits and one decimal: 21 - 0.5 gives 020.5, not yet red;
        // one more 0.5 s reaches 20.0, which is expected red.
        Assert.Equal("020.5", player.timerText.text);
        Assert.NotEqual(Color.red, player.timerText.colorGradient.topLeft);
        Engine.Frame(0.5f);
        Assert.Equal(Color.red, player.timerText.colorGradient.topLeft);

        // 20 s more runs the timer out: the game freezes, the music mutes and the ball's source
        // plays the 2 s out-of-time clip.
        Engine.Frame(20);
        Assert.Equal("Time's up!", player.timerText.text);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Get<AudioSource>("Background Music").mute);
        Assert.Same(player.outOfTimeAudio, player.GetComponent<AudioSource>().clip);
        Assert.True(player.GetComponent<AudioSource>().isPlaying);

        // With timeScale 0 deltaTime is 0, but unscaled Engine.time moves 2.5 s, past the 2 s
        // clip, so the level reloads with a new ball and timeScale 1.
        Engine.Frame(2.5f);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Level 1", SceneManager.GetActiveScene().name);
        Assert.NotSame(player.gameObject, GameObject.Find("Ball"));
    }

    [Fact]
    public void Checkpoints_TheLastTouchedIsYellowAndTheBallRespawnsAboveIt()
    {
        PlayerController player = Open("Level 1");
        Scenes.Make("Checkpoint 2", "Checkpoint").transform.position = new Vector3(0, 0, 40);
        Engine.Frame(0.1f);
        Touch("Checkpoint");
        Touch("Checkpoint 2");
        Assert.Equal(Color.yellow, ColorOf("Checkpoint 2"));
        Assert.Equal(new Color(0.853f, 0.853f, 0.853f, 1f), ColorOf("Checkpoint"));
        Assert.True(Get<AudioSource>("Checkpoint 2").isPlaying);

        player.transform.position = new Vector3(5, -80, 5);
        player.GetComponent<Rigidbody>().velocity = new Vector3(0, -9, 0);
        // The frame first moves the ball by -9 × 0.1 to y -80.9; the asserts expect it one unit
        // above the last checkpoint at (0, 0, 40) with its velocity cleared.
        Engine.Frame(0.1f);
        Assert.Equal(new Vector3(0, 1, 40), player.transform.position);
        Assert.Equal(Vector3.zero, player.GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void Switch_FlipsWhichWallsAreSolid()
    {
        Open("Level 1");
        Engine.Frame(0.1f);
        Assert.True(Get<BoxCollider>("Green Wall").enabled);
        Assert.False(Get<BoxCollider>("Red Wall").enabled);

        Touch("Switch");
        // The frame after each switch touch lets the walls' scripts read the switch; each touch
        // swaps which wall is solid and which is faded to alpha 0.3.
        Engine.Frame(0.1f);
        Assert.Equal(Color.red, ColorOf("Switch"));
        Assert.Equal(new Color(0f, 1f, 0f, 0.3f), ColorOf("Green Wall"));
        Assert.False(Get<BoxCollider>("Green Wall").enabled);
        Assert.Equal(Color.red, ColorOf("Red Wall"));
        Assert.True(Get<BoxCollider>("Red Wall").enabled);

        Touch("Switch");
        Engine.Frame(0.1f);
        Assert.Equal(Color.green, ColorOf("Green Wall"));
        Assert.True(Get<BoxCollider>("Green Wall").enabled);
        Assert.Equal(new Color(1f, 0f, 0f, 0.3f), ColorOf("Red Wall"));
        Assert.False(Get<BoxCollider>("Red Wall").enabled);
    }

    [Fact]
    public void Pads_PulseAndResizeTheBall()
    {
        PlayerController player = Open("Level 1");
        Engine.Frame(0.2f);
        Assert.Equal(0.6, GameObject.Find("Maximizer").transform.localScale.x, 3);
        Assert.Equal(0.4, GameObject.Find("Minimizer").transform.localScale.x, 3);

        Touch("Maximizer");
        // From scale 1 the maximizer gives 2, and the minimizer then gives 0.5.
        Assert.Equal(new Vector3(2, 2, 2), player.transform.localScale);
        Assert.True(Get<AudioSource>("Maximizer").isPlaying);
        Touch("Minimizer");
        Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), player.transform.localScale);
    }

    [Theory]
    [InlineData(false, "", "Complete")]
    [InlineData(false, "Coins Collected", "Coins Collected")]
    [InlineData(true, "", "Coins Collected")]
    public void Goal_SavesTheLevelStatusFreezesDuringItsSoundThenLoadsTheHub(bool allCoins, string saved, string expected)
    {
        // With no coins and no status the level saves Complete, an earlier Coins Collected is
        // kept, and taking both coins saves Coins Collected.
        Open("Level 1");
        PlayerPrefs.SetString("Level 1", saved);
        Engine.Frame(0.1f);
        if (allCoins)
        {
            Touch("Coin 1");
            Touch("Coin 2");
        }
        Touch("Goal");
        Assert.Equal(expected, PlayerPrefs.GetString("Level 1"));
        Assert.Equal(0, Time.timeScale);

        // 0.6 s of unscaled time passes the goal's 0.5 s sound, after which the hub loads and time
        // runs again.
        Engine.Frame(0.6f);
        Assert.Equal("Hub", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void HubProgress_WarpColoursAndTextsFollowTheSavedStatuses()
    {
        PlayerController player = Open("Hub");
        PlayerPrefs.SetString("Level 1", "Complete");
        PlayerPrefs.SetString("Level 2", "Coins Collected");
        Engine.Frame(0.1f);

        // Complete gives this grey, Coins Collected gold, and the Title warp stays blue whatever
        // is saved.
        Assert.Equal(new Color(0.753f, 0.753f, 0.753f, 1f), ColorOf("Level 1"));
        Assert.Equal(new Color(1f, 0.84f, 0f, 1f), ColorOf("Level 2"));
        Assert.Equal(new Color(0f, 0f, 1f, 1f), ColorOf("Title"));
        // 75% is three of the four marks shown, 2 of 2 levels complete plus 1 of 2 with coins;
        // only a full count turns its text gold.
        Assert.Equal("75.0%", player.completionPercentage.text);
        Assert.Equal("2/2", player.numOfLevelsComplete.text);
        Assert.Equal("1/2", player.numOfLevelsCoinsCollected.text);
        Assert.Equal(gold, player.numOfLevelsComplete.colorGradient.topLeft);
        Assert.NotEqual(gold, player.numOfLevelsCoinsCollected.colorGradient.topLeft);
        Assert.NotEqual(gold, player.completionPercentage.colorGradient.topLeft);
    }

    [Fact]
    public void TitleScreen_WarpColoursEraseDeletesTheSavedDataAndQuitEndsTheGame()
    {
        Open("Title");
        PlayerPrefs.SetString("Level 1", "Complete");
        Engine.Frame(0.1f);
        Assert.Equal(new Color(0f, 0f, 1f, 1f), ColorOf("Start"));
        Assert.Equal(new Color(1f, 0f, 0f, 1f), ColorOf("Quit"));
        Assert.Equal(new Color(0f, 1f, 0f, 1f), ColorOf("Credits"));
        Assert.Equal(new Color(0f, 0f, 0f, 1f), ColorOf("Erase"));

        Touch("Erase");
        // Erase clears saved data at the touch; the 0.6 s frame passes its sound and loads Title,
        // and the next frame starts the new scripts so Quit responds.
        Assert.Equal("", PlayerPrefs.GetString("Level 1"));
        Engine.Frame(0.6f);
        Engine.Frame(0.1f);
        Touch("Quit");
        Engine.Frame(0.6f);
        Assert.True(Engine.Quitting);
    }

    // The rules the jobs rest on.

    [Fact]
    public void Lock_WithoutAKeyIsSolidAndWithKeysOpensOnceSpendingOne()
    {
        PlayerController player = Open("Level 1");
        Scenes.Make("Key 2", "Key");
        Engine.Frame(0.1f);
        // With no key the lock's collider is solid, and Contact between two solid colliders sends
        // nothing, so no sound plays.
        Touch("Lock");
        Assert.False(Get<BoxCollider>("Lock").isTrigger);
        Assert.False(Get<AudioSource>("Lock").isPlaying);

        Touch("Key");
        Touch("Key 2");
        Engine.Frame(0.1f);
        // Two touches of the open lock spend only one of the two keys.
        Touch("Lock");
        Touch("Lock");
        Assert.Equal(1, player.GetKeys());
        Assert.Equal("x1", player.keysText.text);
    }

    [Fact]
    public void CountText_PadsToTwoDigitsWhenTheTotalHasTwo()
    {
        PlayerController player = Open("Level 1");
        // Set before the frame that runs Start; a two-digit total pads the count to two digits.
        player.totalCoins = 12;
        Engine.Frame(0.1f);
        Assert.Equal("00/12", player.countText.text);
        Touch("Coin 1");
        Assert.Equal("01/12", player.countText.text);
        Assert.False(player.collectTextObject.activeSelf);
    }

    [Fact]
    public void Pad_CooldownBlocksASecondTouchUntilSixtyFramesHavePassed()
    {
        PlayerController player = Open("Level 1");
        // The second touch right after the first is ignored; 59 more frames still block, and the
        // 60th frame after the touch allows it again, taking the ball from 2 back to 1.
        Engine.Frame(0.01f);
        Touch("Maximizer");
        Touch("Maximizer");
        Assert.Equal(2, player.transform.localScale.x);

        for (int frame = 1; frame < 60; frame++)
        {
            Engine.Frame(0.01f);
        }
        Touch("Maximizer");
        Assert.Equal(2, player.transform.localScale.x);
        Engine.Frame(0.01f);
        Touch("Maximizer");
        Assert.Equal(1, player.transform.localScale.x);
    }

    [Fact]
    public void HubCompletion_AtOneHundredPercentTurnsTheTextsGoldAndPlaysTheClearMusic()
    {
        PlayerController player = Open("Hub");
        PlayerPrefs.SetString("Level 1", "Coins Collected");
        PlayerPrefs.SetString("Level 2", "Coins Collected");
        Engine.Frame(0.1f);

        Assert.Equal("100.0%", player.completionPercentage.text);
        foreach (TextMeshProUGUI text in new[] { player.completionPercentage, player.numOfLevelsComplete, player.numOfLevelsCoinsCollected })
        {
            Assert.Equal(gold, text.colorGradient.topLeft);
        }
        AudioSource music = Get<AudioSource>("Background Music");
        // At 100% the music source holds the hub's clearMusic and plays it.
        Assert.Same(GameObject.Find("Background Music").GetComponent<BackgroundMusic>().clearMusic, music.clip);
        Assert.True(music.isPlaying);
    }
}
