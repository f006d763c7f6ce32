/*
 * Follows the color of the switch block's shared material. Green makes this wall opaque green and
 * solid; red makes it translucent and disables its box collider so things pass through. Any other
 * color leaves the wall as it was.
 */
using UnityEngine;

public class GreenWallSolidity : MonoBehaviour
{
    private Color greenTrans = new Color(0f, 1f, 0f, 0.3f);
    public GameObject switchBlock;
    private Material switchMaterial;

    // Start is called before the first frame update
    void Start()
    {
        // Keeping the shared material lets Update see color changes made to it elsewhere. Writing
        // sharedMaterial below recolors every renderer that uses the same asset.
        switchMaterial = switchBlock.GetComponent<Renderer>().sharedMaterial;
        GetComponent<Renderer>().sharedMaterial.color = Color.green;
        GetComponent<BoxCollider>().enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (switchMaterial.color == Color.green)
        {
            GetComponent<Renderer>().sharedMaterial.color = Color.green;
            GetComponent<BoxCollider>().enabled = true;
        }
        else if (switchMaterial.color == Color.red)
        {
            GetComponent<Renderer>().sharedMaterial.color = greenTrans;
            GetComponent<BoxCollider>().enabled = false;
        }
    }
}
