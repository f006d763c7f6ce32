// The start: plays a short session of the game on the Unity stand-in, doing the host's part
// (building each scene, running frames, sending input and trigger contacts) and printing after
// each step what the scripts computed.
using System;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Engine.Frame calls this at the end of any frame in which a load was asked for, after clearing
// every object, so Build fills an empty scene under the new name.
Engine.SceneLoaded = scene =>
{
    Console.WriteLine($"== Scene {scene}");
    Scenes.Build(scene);
};
// LoadScene only records the name; the Frame(0) below empties and builds the Title scene, and the
// next frame calls Start on the new scripts, because Start runs at the beginning of a frame for
// scripts not started yet.
SceneManager.LoadScene("Title");
Engine.Frame(0);
Engine.Frame(0.1f);

Console.WriteLine($"Warps: Start {ColorOf("Start")}, Credits {ColorOf("Credits")}, Erase {ColorOf("Erase")}, Quit {ColorOf("Quit")}");
Warp("Start");

PrintHub();
Warp("Level 1");

GameObject ball = GameObject.Find("Ball");
PlayerController player = ball.GetComponent<PlayerController>();
GameObject camera = GameObject.Find("Camera");
Console.WriteLine($"Camera {camera.transform.position}, ball {ball.transform.position}");
ball.SendMessage("OnMove", new InputValue(new Vector2(0, 1)));
Frames(5);
ball.SendMessage("OnMove", new InputValue(new Vector2(0, 0)));
Frames(5);
Console.WriteLine($"Rolled: ball {ball.transform.position}, velocity {ball.GetComponent<Rigidbody>().velocity}, camera {camera.transform.position}");
Console.WriteLine($"Coin {GameObject.Find("Coin 1").transform.eulerAngles}, key {GameObject.Find("Key").transform.eulerAngles}");

// Contact fires only when one side is a trigger; the ball is solid and each object made by
// Scenes.Make starts as a trigger, so a touch reaches both objects' OnTriggerEnter.
Touch("Coin 1");
Console.WriteLine($"Coin 1: count {player.countText.text}, collect text shown {player.collectTextObject.activeSelf}");
Touch("Coin 2");
Console.WriteLine($"Coin 2: count {player.countText.text}, collect text shown {player.collectTextObject.activeSelf}");
Touch("Key");
Frames(1);
Console.WriteLine($"Key: {player.keysText.text}, key image shown {player.keysTextImage.GetComponent<Image>().enabled}, lock is a trigger {GameObject.Find("Lock").GetComponent<BoxCollider>().isTrigger}");
Touch("Lock");
Frames(1);
Console.WriteLine($"Lock: {ColorOf("Lock")}, still a trigger {GameObject.Find("Lock").GetComponent<BoxCollider>().isTrigger}, keys {player.keysText.text}");

Touch("Switch");
Frames(1);
Console.WriteLine($"Switch: {ColorOf("Switch")}; green wall {ColorOf("Green Wall")} solid {Solid("Green Wall")}; red wall {ColorOf("Red Wall")} solid {Solid("Red Wall")}");
Touch("Maximizer");
Console.WriteLine($"Maximizer: ball scale {ball.transform.localScale}");
Touch("Minimizer");
Console.WriteLine($"Minimizer: ball scale {ball.transform.localScale}");
Touch("Checkpoint");
Console.WriteLine($"Checkpoint: {ColorOf("Checkpoint")}");

// The stand-in has no gravity: the host drops the ball as the level's physics would.
ball.transform.position = new Vector3(0, -20, 20);
Frames(1);
Console.WriteLine($"Fell to y -20: camera {camera.transform.position}, fall sound playing {camera.GetComponent<AudioSource>().isPlaying}");
ball.transform.position = new Vector3(0, -90, 20);
Frames(1);
Console.WriteLine($"Fell to y -90: ball respawned at {ball.transform.position}, velocity {ball.GetComponent<Rigidbody>().velocity}; timer {player.timerText.text}");

Warp("Goal");
Console.WriteLine($"Saved status of Level 1: {PlayerPrefs.GetString("Level 1")}");
PrintHub();
Warp("Title");
Warp("Erase");
Console.WriteLine($"Erased: saved status of Level 1 \"{PlayerPrefs.GetString("Level 1")}\"");
Touch("Quit");
// Application.Quit only sets Engine.Quitting, so frames run until a script calls it; unscaled
// Engine.time still advances 0.1 s a frame while timeScale is 0.
while (!Engine.Quitting)
{
    Engine.Frame(0.1f);
}
Console.WriteLine("Quit");

static void Frames(int count)
{
    for (int i = 0; i < count; i++)
    {
        Engine.Frame(0.1f);
    }
}

static void Touch(string name)
{
    // Find sees only active objects and returns null otherwise, and Contact reads both objects'
    // colliders, so the name must belong to an active object.
    Engine.Contact(GameObject.Find("Ball"), GameObject.Find(name));
}

// Touches a warp, plays on while its sound freezes the game, then starts the scene it loaded.
static void Warp(string name)
{
    Touch(name);
    do
    {
        Engine.Frame(0.1f);
    } while (Time.timeScale == 0);
    // A scene built at the end of a frame gets its Start calls only in the following frame, which
    // this last frame provides.
    Engine.Frame(0.1f);
}

static Color ColorOf(string name)
{
    // Reading sharedMaterial makes no copy, unlike Renderer.material, so checking a colour leaves
    // the renderer as it was.
    return GameObject.Find(name).GetComponent<Renderer>().sharedMaterial.color;
}

static bool Solid(string name)
{
    return GameObject.Find(name).GetComponent<BoxCollider>().enabled;
}

static void PrintHub()
{
    PlayerController player = GameObject.Find("Ball").GetComponent<PlayerController>();
    Console.WriteLine($"Progress: {player.completionPercentage.text}, levels complete {player.numOfLevelsComplete.text}, coins collected {player.numOfLevelsCoinsCollected.text}");
    Console.WriteLine($"Warps: Level 1 {ColorOf("Level 1")}, Level 2 {ColorOf("Level 2")}, Title {ColorOf("Title")}");
    Console.WriteLine($"Lock: solid {Solid("Lock")}, {ColorOf("Lock")}");
}
