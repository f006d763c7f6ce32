using UnityEngine;

public class BackgroundMusic : MonoBehaviour
{
    public AudioClip clearMusic;

    // Start is called before the first frame update
    void Start()
    {
        // Skips starting the track if the AudioSource is already playing, for example through Play
        // On Awake.
        if (!GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().PlayDelayed(0);
        }
    }

    // Update is called once per frame
    void Update()
    {}
}
