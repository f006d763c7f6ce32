/*
 * Keeps the camera at the offset from the player captured in Start. Once the player is at y -10 or
 * lower it stops following and plays this object's audio, unless that audio is already playing.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public GameObject player;
    public bool setDistance;

    private Vector3 offset;

    // Start is called before the first frame update
    void Start()
    {
        if (setDistance)
        {
            // With setDistance on, the camera is first placed 11.5 above the player and 11.5
            // behind it on z, so the stored offset becomes (0, 11.5, -11.5).
            transform.position = new Vector3(player.transform.position.x, player.transform.position.y + 11.5f,
                                                player.transform.position.z - 11.5f);
        }
        offset = transform.position - player.transform.position;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (player.transform.position.y > -10)
        {
            transform.position = player.transform.position + offset;
        }
        else
        {
            if (!GetComponent<AudioSource>().isPlaying)
            {
                GetComponent<AudioSource>().PlayDelayed(0);
            }
        }
    }
}
