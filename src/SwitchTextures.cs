/*
 * Each call flips a flag. The first call shows the credits texture, the next shows the main
 * texture, and so on.
 */
using UnityEngine;

public class SwitchTextures : MonoBehaviour
{
    public Texture main;
    public Texture credits;

    bool isIton = false;

    public void switchTextures() {
        isIton = !isIton;

        if (isIton)
        {
            GetComponent<MeshRenderer>().material.mainTexture = credits;
        }
        else {
            GetComponent<MeshRenderer>().material.mainTexture = main;
        }
    }
}
