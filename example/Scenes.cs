// The host's part for the scenes that the example plays: each builder makes in code the objects
// that its scene holds and sets the scripts' public fields as the scene would.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// A name with no builder here, such as Credits or Level 2, builds nothing, so after that load
    /// the scene holds no objects and GameObject.Find returns null for any name.
    /// </summary>
    public static void Build(string scene)
    {
        if (scene == "Title")
        {
            Title();
        }
        else if (scene == "Hub")
        {
            Hub();
        }
        else if (scene == "Level 1")
        {
            Level1();
        }
    }

    // An object with a renderer, a trigger collider and a sound of the given length in seconds.
    public static GameObject Make(string name, string tag = "Untagged", float sound = 0.5f)
    {
        GameObject obj = new GameObject(name);
        obj.tag = tag;
        obj.AddComponent<Renderer>();
        obj.AddComponent<BoxCollider>().isTrigger = true;
        obj.AddComponent<AudioSource>().clip = new AudioClip { length = sound };
        return obj;
    }

    static PlayerController Ball()
    {
        GameObject ball = Make("Ball", "Player");
        ball.transform.position = new Vector3(0, 0.5f, 0);
        // The ball is the one solid object built here, so its contacts fire with any object still
        // a trigger; the Rigidbody makes Engine.Frame move it by its velocity.
        ball.GetComponent<BoxCollider>().isTrigger = false;
        ball.AddComponent<Rigidbody>();
        PlayerController player = ball.AddComponent<PlayerController>();
        player.speed = 10;
        return player;
    }

    static TextMeshProUGUI Text(string name)
    {
        return new GameObject(name).AddComponent<TextMeshProUGUI>();
    }

    static WarpController Warp(string name, string destination, string tag = "Untagged")
    {
        // Only the hub's level warps carry the Warp tag; the tests expect those to take their
        // colours from saved statuses, while the untagged Title warp stays blue.
        WarpController warp = Make(name, tag).AddComponent<WarpController>();
        warp.destination = destination;
        return warp;
    }

    static BackgroundMusic Music()
    {
        return Make("Background Music", "Untagged", 60).AddComponent<BackgroundMusic>();
    }

    static void Title()
    {
        Ball();
        Warp("Start", "Hub");
        Warp("Credits", "Credits");
        Warp("Erase", "Title");
        // Quit's destination is empty; the tests expect touching it to end the game through
        // Application.Quit instead of loading a scene.
        Warp("Quit", "");
    }

    static void Hub()
    {
        Music().clearMusic = new AudioClip { length = 60 };
        PlayerController player = Ball();
        player.completionPercentage = Text("Completion Percentage");
        player.numOfLevelsComplete = Text("Levels Complete");
        player.numOfLevelsCoinsCollected = Text("Levels Coins Collected");
        Warp("Level 1", "Level 1", "Warp");
        Warp("Level 2", "Level 2", "Warp");
        Warp("Title", "Title");
        LockController hubLock = Make("Lock").AddComponent<LockController>();
        // With one level needed, the tests expect the hub lock to be solid and opaque when Level 1
        // is saved as Coins Collected, and see-through with its collider off when Level 1 has no
        // status.
        hubLock.levelsToUnlock = 1;
        hubLock.player = player.gameObject;
    }

    static void Level1()
    {
        Music();
        PlayerController player = Ball();
        player.totalCoins = 2;
        player.time = 100;
        player.outOfTimeAudio = new AudioClip { length = 2 };
        player.countText = Text("Count Text");
        player.timerText = Text("Timer Text");
        player.keysText = Text("Keys Text");
        player.collectTextObject = new GameObject("Collect Text");
        player.keysTextImage = new GameObject("Key Image");
        player.keysTextImage.AddComponent<Image>().enabled = false;

        CameraController camera = Make("Camera", "Untagged", 1).AddComponent<CameraController>();
        camera.player = player.gameObject;
        // With this set, the tests expect the camera to keep an offset of (0, 11.5, -11.5) from
        // the ball: the ball at (0, 0.5, 0) gives the camera (0, 12, -11.5).
        camera.setDistance = true;

        Make("Coin 1", "Coin").AddComponent<CoinController>();
        Make("Coin 2", "Coin").AddComponent<CoinController>();
        Make("Key", "Key").AddComponent<KeyController>();
        Make("Lock").AddComponent<LockController>().player = player.gameObject;

        GameObject switchBlock = Make("Switch");
        switchBlock.AddComponent<SwitchController>();
        Make("Green Wall").AddComponent<GreenWallSolidity>().switchBlock = switchBlock;
        Make("Red Wall").AddComponent<RedWallSolidity>().switchBlock = switchBlock;

        GameObject maximizer = Make("Maximizer");
        // Both pads start at half size; the tests expect the maximizer at 0.6 and the minimizer at
        // 0.4 after 0.2 s.
        maximizer.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        maximizer.AddComponent<MaximizerController>();
        GameObject minimizer = Make("Minimizer");
        minimizer.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        minimizer.AddComponent<MinimizerController>();

        Make("Checkpoint", "Checkpoint").transform.position = new Vector3(0, 0, 20);
        Warp("Goal", "Hub").playerCollectTextObject = player.collectTextObject;
    }
}
