/*
 * Runs a box that must collect a set of item ids. Start tints the parent's mesh with this box's
 * colour and places small preview copies of each needed item. Each item entering the trigger is
 * recorded, removed from every arm's list and destroyed along with its preview. Once every needed
 * id has arrived, a closed box of the same colour is spawned and the parent is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public enum BoxColor
{
    RED, GREEN, BLUE, YELLOW
}
public class Packer : MonoBehaviour
{
    public BoxColor color;
    public Material boxmat;

    public ItemLin lib;
    public Texture redTexture;
    public Texture greenTexture;
    public Texture blueTexture;
    public Texture yellowTexture;
    public GameObject closedBoxPrefab;

    public int[] neededItems;
    private List<int> gotItems;

    private  Dictionary<int, GameObject> dict;
    public float scalefactor = 0.15f;

    // Start is called before the first frame update
    void Start()
    {
        // A copy of boxmat is used, so changing its texture leaves other boxes using boxmat
        // unchanged.
        Material myNewMaterial = new Material(boxmat);
        switch (color) {
            case BoxColor.RED:
                myNewMaterial.mainTexture = redTexture;
                transform.parent.gameObject.GetComponent<MeshRenderer>().material = myNewMaterial;
                break;
            case BoxColor.GREEN:
                myNewMaterial.mainTexture = greenTexture;
                transform.parent.gameObject.GetComponent<MeshRenderer>().material = myNewMaterial;
                break;
            case BoxColor.BLUE:
                myNewMaterial.mainTexture = blueTexture;
                transform.parent.gameObject.GetComponent<MeshRenderer>().material = myNewMaterial;
                break;
            case BoxColor.YELLOW:
                myNewMaterial.mainTexture = yellowTexture;
                transform.parent.gameObject.GetComponent<MeshRenderer>().material = myNewMaterial;
                break;
        }

        gotItems = new List<int>();
        dict = new Dictionary<int, GameObject>();
        for (int i = 0; i < neededItems.Length; i++) {
            GameObject g = Instantiate(lib.getPrefab(neededItems[i]), Vector3.zero, Quaternion.identity, transform);
            g.transform.SetParent(transform);
            // Previews alternate sides and spread outwards. i = 0, 1, 2, 3 give x = 0, -0.03,
            // 0.06, -0.09.
            if (i % 2 == 0)
            {
                g.transform.localPosition = new Vector3(0.03f * i, 0.05f, 0f);
            }
            else {
                g.transform.localPosition = new Vector3(-0.03f * i, 0.05f, 0f);
            }
            g.transform.localScale = new Vector3(scalefactor, scalefactor, scalefactor);
            // Ids in neededItems must be distinct, because Add throws on a repeated key.
            dict.Add(neededItems[i], g);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        gotItems.Add(other.GetComponent<Item>().id);
        foreach (GameObject g in GameObject.FindGameObjectsWithTag("noodle")) {
            g.GetComponent<NoodleController>().RemoveMe(other.gameObject);
        }
        // Destroy takes effect at the end of the frame, so other's Item is still readable on the
        // next lines.
        Destroy(other.gameObject);
        GameObject display;
        if (dict.TryGetValue(other.GetComponent<Item>().id, out display))
            Destroy(display);

        bool isComplete = true;
        // The box is complete when every needed id appears at least once in gotItems. Repeats and
        // extra ids do not matter.
        foreach (int c in neededItems)
        {
            if (!gotItems.Contains(c)) {
                isComplete = false;
            }
        }

        if (isComplete) {
            Debug.Log("PACKED!!");
            GameObject g = Instantiate(closedBoxPrefab, transform.position, Quaternion.identity) ;
            g.GetComponent<ClosedBox>().color = color;
            // Destroying the parent also removes this Packer and any remaining previews.
            Destroy(transform.parent.gameObject);
        }
    }
}
