/*
 * Drives the player ball. OnMove stores input, FixedUpdate turns it into force, and Update handles
 * falling-out resets and the countdown timer. Trigger contacts collect coins and keys and set
 * checkpoints, which become the respawn point. The HUD texts are refreshed whenever their values
 * change. In the Hub scene, Start computes completion figures from the saved status of each
 * Warp-tagged object, and other components read and spend keys through GetKeys and SubtractOneKey.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class PlayerController : MonoBehaviour
{
    // Variables
    public float speed;
    /// <summary>
    /// A totalCoins of 0 or less skips the coin counter setup, and a time of 0 or less disables the
    /// countdown entirely.
    /// </summary>
    public int totalCoins;
    public float time;
    public AudioClip outOfTimeAudio;
    public TextMeshProUGUI countText;
    public TextMeshProUGUI timerText;
    public TextMeshProUGUI keysText;
    public TextMeshProUGUI completionPercentage;
    public TextMeshProUGUI numOfLevelsComplete;
    public TextMeshProUGUI numOfLevelsCoinsCollected;
    public GameObject collectTextObject;
    public GameObject keysTextImage;

    private Rigidbody rb;
    private float movementX;
    private float movementY;
    private int collected;
    private int keys;
    private bool showKeyCounter;
    private Scene currentScene;
    /// <summary>
    /// Starts as the spawn position and moves to each newly touched checkpoint.
    /// </summary>
    private Vector3 resetPosition;

    // Start is called before the first frame update
    void Start()
    {
        currentScene = SceneManager.GetActiveScene();
        resetPosition = transform.position;
        rb = GetComponent<Rigidbody>();

        // The key counter is shown only if Key-tagged objects were found when Start ran.
        if (GameObject.FindGameObjectsWithTag("Key").Length != 0)
        {
            showKeyCounter = true;
        }

        if (totalCoins > 0)
        {
            // The collect message stays hidden until collected reaches totalCoins in SetCountText.
            collectTextObject.SetActive(false);
            collected = 0;
            SetCountText();
        }

        if (time > 0)
        {
            SetTimer();
        }

        if (showKeyCounter)
        {
            SetKeysText();
        }

        if (currentScene.name == "Hub")
        {
            SetCompletionPercentage();
        }
    }

    void OnMove(InputValue movementValue)
    {
        // The input's y component drives world z in FixedUpdate.
        Vector2 movementVector = movementValue.Get<Vector2>();
        movementX = movementVector.x;
        movementY = movementVector.y;
    }

    void SetCountText()
    {
        // Pads to two digits when the total is 10 or more: 7 of 12 shows "07/12", while 7 of 9
        // shows "7/9".
        if (totalCoins >= 10)
        {
            countText.text = collected.ToString("00") + "/" + totalCoins.ToString();
        }
        else
        {
            countText.text = collected.ToString("0") + "/" + totalCoins.ToString();
        }

        if (collected >= totalCoins)
        {
            collectTextObject.SetActive(true);
        }
    }

    void SetTimer()
    {
        // With the "000.0" format, 45.27 shows as "045.3".
        timerText.text = time.ToString("000.0");
        // Once time reaches 20 or less, the text turns red and nothing here turns it back.
        if (time <= 20)
        {
            Color topGradient = new Color(1f, 0f, 0f, 1f);
			Color baseGradient = new Color(0.784f, 0f, 0f, 1f);
			timerText.colorGradient = new VertexGradient(topGradient, topGradient, baseGradient, baseGradient);
        }

        // A timeScale of 0 freezes physics and deltaTime, so the countdown stops. The restart
        // coroutine still advances because it yields frame by frame.
        if (time <= 0)
        {
            timerText.text = "Time's up!";
            Time.timeScale = 0f;
            GameObject.Find("Background Music").GetComponent<AudioSource>().mute = true;
            GetComponent<AudioSource>().clip = outOfTimeAudio;
            GetComponent<AudioSource>().PlayDelayed(0);
            StartCoroutine(WaitToRestartLevel());
        }
    }

    IEnumerator WaitToRestartLevel()
    {
        // Waits for the out-of-time clip to finish. It then restores timeScale before reloading,
        // because timeScale is static and carries into the reloaded scene.
        while (GetComponent<AudioSource>().isPlaying) 
        { 
            yield return null;
        }
        Time.timeScale = 1f;
        SceneManager.LoadScene(currentScene.name);
    }

    void SetKeysText()
    {
        keysTextImage.GetComponent<Image>().enabled = true;
        keysText.text = "x" + keys.ToString();
    }

    public int GetKeys()
    {
        return keys;
    }

    public void SubtractOneKey()
    {
        // There is no lower bound here, so callers check the count first, as LockController does.
        keys--;
        if (showKeyCounter)
        {
            SetKeysText();
        }
    }

    void FixedUpdate()
    {
        // Force is applied every physics step while input is held, so the speed builds up rather
        // than being set directly.
        Vector3 movement = new Vector3 (movementX, 0f, movementY);
        rb.AddForce(movement * speed);
    }

    void Update() 
    {
        // Zeroing the velocity keeps the fall's momentum from carrying into the respawn.
        if (transform.position.y <= -80)
        {
            transform.position = resetPosition;
            rb.velocity = Vector3.zero;
        }

        // The countdown only runs while time is positive, so the frame that crosses zero triggers
        // SetTimer's timeout branch exactly once.
        if (time > 0)
        {
            time -= Time.deltaTime;
            SetTimer();
        }
    }

    void OnTriggerEnter(Collider other) 
    {
        if (other.gameObject.CompareTag ("Coin"))
        {
            GetComponent<AudioSource>().PlayDelayed(0);
            other.gameObject.SetActive (false);
            collected += 1;
            SetCountText();
        }
        // The tag checks are separate ifs, so one object is tested against every tag.
        if(other.gameObject.CompareTag ("Key"))
        {
            GetComponent<AudioSource>().PlayDelayed(0);
            other.gameObject.SetActive (false);
            keys += 1;
            if (showKeyCounter)
            {
                SetKeysText();
            }
        }
        if(other.gameObject.CompareTag ("Checkpoint"))
        {
            // Yellow marks the active checkpoint, and touching it again does nothing. A new
            // checkpoint first greys out all checkpoints, so only one stays highlighted.
            if (other.GetComponent<Renderer>().material.color != Color.yellow)
            {
                GameObject[] CheckpointList = GameObject.FindGameObjectsWithTag("Checkpoint");
                foreach (GameObject obj in CheckpointList)
                {
                    obj.GetComponent<Renderer>().material.color = new Color(0.853f, 0.853f, 0.853f, 1f);
                }
                other.GetComponent<AudioSource>().PlayDelayed(0);
                other.GetComponent<Renderer>().material.color = Color.yellow;
                resetPosition = other.transform.position;
                // The player respawns one unit above the checkpoint.
                resetPosition.y += 1;
            }
        }
    }

    /// <summary>
    /// Each Warp is worth 100/N percent: half for Complete, all of it for Coins Collected. With 4
    /// Warps, two Complete and one Coins Collected give 12.5 + 12.5 + 25 = 50%, with 3/4 levels
    /// complete and 1/4 with coins. With no Warps, both counts are 0/0 and still pass the checks
    /// below.
    /// </summary>
    void SetCompletionPercentage()
    {
        float percentage = 0;
        int levelsComplete = 0;
        int levelsWithCoinsCollected = 0;
        GameObject[] levels = GameObject.FindGameObjectsWithTag("Warp");
        foreach (GameObject level in levels)
        {
            if (PlayerPrefs.GetString(level.name) == "Complete")
            {
                percentage += (100f / levels.Length / 2);
                levelsComplete++;
            }
            else if (PlayerPrefs.GetString(level.name) == "Coins Collected")
            {
                percentage += (100f / levels.Length);
                levelsComplete++;
                levelsWithCoinsCollected++;
            }
        }

        // The threshold sits just under 100 to absorb float rounding from sums such as three
        // thirds of 100. The total is then shown as exactly 100, and the background music switches
        // to clearMusic.
        if (percentage >= 99.99999f)
        {
            percentage = 100;
            Color topGradient = new Color(1f, 0.88f, 0f, 1f);
			Color baseGradient = new Color(1f, 0.51f, 0f, 1f);
			completionPercentage.colorGradient = new VertexGradient(topGradient, topGradient, baseGradient, baseGradient);

            GameObject background = GameObject.Find("Background Music");
            background.GetComponent<AudioSource>().clip = background.GetComponent<BackgroundMusic>().clearMusic;
            background.GetComponent<AudioSource>().PlayDelayed(0);
        }

        if (levelsComplete >= levels.Length)
        {
            Color topGradient = new Color(1f, 0.88f, 0f, 1f);
			Color baseGradient = new Color(1f, 0.51f, 0f, 1f);
			numOfLevelsComplete.colorGradient = new VertexGradient(topGradient, topGradient, baseGradient, baseGradient);
        }

        if (levelsWithCoinsCollected >= levels.Length)
        {
            Color topGradient = new Color(1f, 0.88f, 0f, 1f);
			Color baseGradient = new Color(1f, 0.51f, 0f, 1f);
			numOfLevelsCoinsCollected.colorGradient = new VertexGradient(topGradient, topGradient, baseGradient, baseGradient);
        }

        completionPercentage.text = percentage.ToString("0.0") + "%";
        numOfLevelsComplete.text = levelsComplete.ToString() + "/" + levels.Length;
        numOfLevelsCoinsCollected.text = levelsWithCoinsCollected.ToString() + "/" + levels.Length;
    }
}
