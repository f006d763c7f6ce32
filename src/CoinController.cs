using UnityEngine;

public class CoinController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {}

    // Update is called once per frame
    void Update()
    {
        // Spins 90 degrees per second about the x axis, independent of frame rate.
        transform.Rotate(new Vector3(90, 0, 0) * Time.deltaTime);
    }
}
