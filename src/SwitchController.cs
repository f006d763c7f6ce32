/*
 * A spinning switch. Each time the Player enters it, it flips its shared material between green
 * and red and plays a sound. Walls that hold the same material read that color to decide whether
 * they are solid.
 */
using UnityEngine;

public class SwitchController : MonoBehaviour
{
    private Material switchMaterial;
    // Start is called before the first frame update
    void Start()
    {
        switchMaterial = GetComponent<Renderer>().sharedMaterial;
        // Forcing green at Start means the switch always begins a scene in the green state.
        switchMaterial.color = Color.green;
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(new Vector3(15, 30, 45) * Time.deltaTime);
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.CompareTag ("Player"))
        {
            if (switchMaterial.color == Color.green)
            {
                switchMaterial.color = Color.red;
            }
            else if (switchMaterial.color == Color.red)
            {
                switchMaterial.color = Color.green;
            }
            GetComponent<AudioSource>().PlayDelayed(0);
        }
    }
}
