/*
 * On its first Update, gives this box a copy of the base material textured to match its color;
 * after that, every frame, it has each NoodleController on an object tagged "noodle" refresh its
 * items.
 */
using UnityEngine;

public class ClosedBox : MonoBehaviour
{
    public BoxColor color;
    public Material boxmat;
    public Texture redTexture;
    public Texture greenTexture;
    public Texture blueTexture;
    public Texture yellowTexture;

    /// <summary>
    /// Set to false after the first pass, so the material is built only once.
    /// </summary>
    private bool isReady = true;

    private void Update()
    {
        if (isReady)
        {
            // A fresh copy keeps the texture change off the shared base material; if no case
            // matches, the copy is never assigned.
            Material boxColor = new Material(boxmat);

            switch (color)
            {
                case BoxColor.RED:
                    boxColor.mainTexture = redTexture;
                    GetComponent<MeshRenderer>().material = boxColor;
                    break;
                case BoxColor.GREEN:
                    boxColor.mainTexture = greenTexture;
                    GetComponent<MeshRenderer>().material = boxColor;
                    break;
                case BoxColor.BLUE:
                    boxColor.mainTexture = blueTexture;
                    GetComponent<MeshRenderer>().material = boxColor;
                    break;
                case BoxColor.YELLOW:
                    boxColor.mainTexture = yellowTexture;
                    GetComponent<MeshRenderer>().material = boxColor;
                    break;
            }

            isReady = false;
        }

        // The tag search runs every frame, whatever isReady holds.
        GameObject[] noodles = GameObject.FindGameObjectsWithTag("noodle");
        foreach (GameObject noodle in noodles)
        {
            noodle.GetComponent<NoodleController>().updateItems();
        }
    }
}
