/*
 * A spinning warp that picks its color at Start from the scene and its own name. When the Player
 * enters, it records progress, freezes time while its sound plays, then loads destination or
 * quits. In the Hub it shows each level's PlayerPrefs status, keyed by the object's name. On Title
 * and Credits each button name gets a fixed color, and in any other scene it is the level goal.
 * Level scenes save under their scene name, which is the same key the Hub warps, LockController
 * and PlayerController read, so Hub warps must carry their level scene's name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WarpController : MonoBehaviour
{
    // Variables
    private Color goalColor = new Color(0f, 1f, 1f, 1f);
    private Color levelColorIncomplete = new Color(0.824f, 0.412f, 0.118f, 1f);
    private Color levelColorComplete = new Color(0.753f, 0.753f, 0.753f, 1f);
    private Color levelColorAllCoins = new Color(1f, 0.84f, 0f, 1f);
    private Color eraseColor = new Color(0f, 0f, 0f, 1f);
    private Color creditsColor = new Color(0f, 1f, 0f, 1f);
    private Color quitColor = new Color(1f, 0f, 0f, 1f);
    private Color startColor = new Color(0f, 0f, 1f, 1f);
    public string destination;
    public GameObject playerCollectTextObject;
    private Scene currentScene;
    private Material warpMaterial;

    // Start is called before the first frame update
    void Start()
    {
        currentScene = SceneManager.GetActiveScene();
        // Renderer.material gives this warp its own material instance, so recoloring it leaves
        // other warps unchanged.
        warpMaterial = GetComponent<Renderer>().material;

        if (currentScene.name == "Hub")
        {
            LoadLevelStatus();
        }
        else if (currentScene.name == "Title" || currentScene.name == "Credits")
        {
            TitleCreditsScreens();
        }
        else
        {
            warpMaterial.color = goalColor;
        }
    }

    void SaveLevelStatus(string currentSceneName)
    {
        // An active collect message saves Coins Collected. Otherwise Complete is saved, but never
        // over an existing Coins Collected, so a later run without all coins keeps the better
        // status.
        if (playerCollectTextObject.activeSelf)
        {
            PlayerPrefs.SetString(currentSceneName, "Coins Collected");
        }
        else if (PlayerPrefs.GetString(currentSceneName) != "Coins Collected")
        {
            PlayerPrefs.SetString(currentSceneName, "Complete");
        }
    }

    void LoadLevelStatus()
    {
        // A Hub warp named Title gets the start color instead of a level status.
        if (gameObject.name != "Title")
        {
            if (PlayerPrefs.GetString(gameObject.name) == "Complete")
            {
                warpMaterial.color = levelColorComplete;
            }
            else if (PlayerPrefs.GetString(gameObject.name) == "Coins Collected")
            {
                warpMaterial.color = levelColorAllCoins;
            }
            else
            {
                warpMaterial.color = levelColorIncomplete;
            }
        }
        else
        {
            warpMaterial.color = startColor;
        }
    }

    void TitleCreditsScreens()
    {
        // A name other than these four leaves the material's color untouched.
        if (gameObject.name == "Start")
        {
            warpMaterial.color = startColor;
        }
        else if (gameObject.name == "Quit")
        {
            warpMaterial.color = quitColor;
        }
        else if (gameObject.name == "Credits")
        {
            warpMaterial.color = creditsColor;
        }
        else if (gameObject.name == "Erase")
        {
            warpMaterial.color = eraseColor;
        }
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(new Vector3(5, 90, 5) * Time.deltaTime * 2f);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag ("Player"))
        {
            // Erase deletes all saved progress. Only level scenes save status, while Hub, Title
            // and Credits warp without saving.
            if (gameObject.name == "Erase")
            {
                PlayerPrefs.DeleteAll();
            }
            else if (currentScene.name != "Hub" && currentScene.name != "Credits" && currentScene.name != "Title")
            {
                SaveLevelStatus(currentScene.name);
            }

            // Play freezes until the warp sound ends, and the coroutine polls each frame in real
            // time.
            Time.timeScale = 0f;
            GetComponent<AudioSource>().PlayDelayed(0);
            StartCoroutine(WaitForSound(other));
        }
    }

    IEnumerator WaitForSound(Collider other)
    {
        while (GetComponent<AudioSource>().isPlaying)
        {
            yield return null;
        }
        // timeScale is restored before loading because it would otherwise carry into the next
        // scene.
        Time.timeScale = 1f;

        // An empty destination quits the application; any other value is loaded as a scene name.
        if (destination == "")
        {
            Application.Quit();
        }
        else
        {
            SceneManager.LoadScene(destination);
        }
    }
}
