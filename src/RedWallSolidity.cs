/*
 * The opposite of the green wall. It is translucent and passable while the switch block's shared
 * material is green, and solid red while it is red. Start sets up the passable state.
 */
using UnityEngine;

public class RedWallSolidity : MonoBehaviour
{
    private Color redTrans = new Color(1f, 0f, 0f, 0.3f);
    public GameObject switchBlock;
    private Material switchMaterial;

    // Start is called before the first frame update
    void Start()
    {
        switchMaterial = switchBlock.GetComponent<Renderer>().sharedMaterial;
        // Writing sharedMaterial recolors every renderer that uses the same asset, not just this
        // wall.
        GetComponent<Renderer>().sharedMaterial.color = redTrans;
        GetComponent<BoxCollider>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (switchMaterial.color == Color.green)
        {
            GetComponent<Renderer>().sharedMaterial.color = redTrans;
            GetComponent<BoxCollider>().enabled = false;
        }
        else if (switchMaterial.color == Color.red)
        {
            GetComponent<Renderer>().sharedMaterial.color = Color.red;
            GetComponent<BoxCollider>().enabled = true;
        }
    }
}
