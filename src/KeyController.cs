using UnityEngine;

public class KeyController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {}

    // Update is called once per frame
    void Update()
    {
        // Spins 90 degrees per second about the y axis, independent of frame rate.
        transform.Rotate(new Vector3(0, 90, 0) * Time.deltaTime);
    }
}
