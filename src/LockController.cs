/*
 * A lock that behaves differently by scene. In the Hub, Start enables or disables it once, from
 * how many Warp-tagged objects have a saved Complete or Coins Collected status compared with
 * levelsToUnlock. In other scenes, Update polls the player's key count every frame and makes the
 * collider a trigger while at least one key is held. The first Player entry then plays a sound,
 * fades the lock, marks it unlocked and spends one key through PlayerController.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LockController : MonoBehaviour
{
    public int levelsToUnlock;
    public GameObject player;

    private Scene currentScene;
    private int playerKeys;
    private bool unlocked;

    // Start is called before the first frame update
    void Start()
    {
        currentScene = SceneManager.GetActiveScene();
        GetComponent<BoxCollider>().isTrigger = false;
        unlocked = false;

        if (currentScene.name == "Hub")
        {
            SetHubLockStatus();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (currentScene.name != "Hub")
        {
            playerKeys = player.GetComponent<PlayerController>().GetKeys();

            if (playerKeys >= 1)
            {
                GetComponent<BoxCollider>().isTrigger = true;
            }
            else
            {
                // Once unlocked, the collider stays a trigger even after the spent key drops the
                // count to zero.
                if (!unlocked)
                {
                    GetComponent<BoxCollider>().isTrigger = false;
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other) {
        if (currentScene.name != "Hub")
        {
            // The unlocked flag keeps repeated entries from taking more keys.
            if (other.gameObject.CompareTag("Player") && playerKeys >= 1 && !unlocked)
            {
                GetComponent<AudioSource>().PlayDelayed(0);
                GetComponent<Renderer>().material.color = new Color(1f, 0.7f, 0f, 0.3f);
                unlocked = true;
                other.GetComponent<PlayerController>().SubtractOneKey();
            }
        }
    }

    private void SetHubLockStatus()
    {
        int levelsComplete = 0;
        GameObject[] levels = GameObject.FindGameObjectsWithTag("Warp");
        foreach (GameObject level in levels)
        {
            // Either saved status counts. With levelsToUnlock 3, statuses Complete, Coins
            // Collected and Complete meet the requirement.
            if (PlayerPrefs.GetString(level.name) == "Complete" || PlayerPrefs.GetString(level.name) == "Coins Collected")
            {
                levelsComplete++;
            }
        }

        // Meeting the count enables the collider and draws the lock opaque. Otherwise the collider
        // is disabled and the lock is drawn at 0.3 alpha.
        if (levelsComplete >= levelsToUnlock)
        {
            GetComponent<BoxCollider>().enabled = true;
            GetComponent<Renderer>().material.color = new Color(1f, 0.7f, 0f, 1f);
        }
        else
        {
            GetComponent<BoxCollider>().enabled = false;
            GetComponent<Renderer>().material.color = new Color(1f, 0.7f, 0f, 0.3f);
        }
    }
}
