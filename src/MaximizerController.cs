/*
 * Grows its own scale by 0.5 per second and snaps back to the starting scale once x reaches 0.9.
 * When the Player touches it, it toggles the player between scale 2 and 1. After each toggle a
 * 60-step cooldown blocks further toggles.
 */
using UnityEngine;

public class MaximizerController : MonoBehaviour
{
    private Vector3 startingScale;
    private float cooldown;
    private bool startCooldown;

    // Start is called before the first frame update
    void Start()
    {
        startingScale = transform.localScale;
        cooldown = 60;
        startCooldown = false;
    }

    // Update is called once per frame
    void Update()
    {
        transform.localScale += new Vector3(0.5f, 0.5f, 0.5f) * Time.deltaTime;
        if (transform.localScale.x >= 0.9f)
        {
            transform.localScale = startingScale;
        }

        if (startCooldown)
        {
            // The cooldown counts down one per Update call, so its length in seconds depends on
            // the frame rate.
            cooldown--;
        }
        if (cooldown <= 0)
        {
            cooldown = 60;
            startCooldown = false;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player") && startCooldown == false)
        {
            // A player at scale 1 or below, including a shrunken 0.5, becomes 2. A larger player
            // goes back to 1.
            if (other.gameObject.transform.localScale.x <= 1f)
            {
                other.transform.localScale = new Vector3(2f, 2f, 2f);
            }
            else
            {
                other.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            startCooldown = true;
            GetComponent<AudioSource>().PlayDelayed(0);
        }
    }
}
