// Each job of the game's scripts, played in the example's scenes through the stand-in's frames,
// messages and contacts. The engine's state is static, so the tests run one at a time.
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // Loads and builds the scene; its scripts start with the next frame.
    static PlayerController Open(string scene)
    {
        Time.timeScale = 1;
        PlayerPrefs.DeleteAll();
        Engine.SceneLoaded = Scenes.Build;
        SceneManager.LoadScene(scene);
        Engine.Frame(0);
        return GameObject.Find("Ball").GetComponent<PlayerController>();
    }

    static void Touch(string name)
    {
        Engine.Contact(GameObject.Find("Ball"), GameObject.Find(name));
    }

    [Fact]
    public void Rolling_OnMoveThenFixedUpdatePushesTheBallByMovementTimesSpeed()
    {
        PlayerController player = Open("Level 1");
        player.gameObject.SendMessage("OnMove", new InputValue(new Vector2(1, 0)));
        Engine.Frame(0.5f);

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
        Assert.Null(GameObject.Find("Coin 1"));
        Assert.True(player.GetComponent<AudioSource>().isPlaying);
        Assert.False(player.collectTextObject.activeSelf);

        Touch("Coin 2");
        Assert.Equal("2/2", player.countText.text);
        Assert.True(player.collectTextObject.activeSelf);
    }
}
