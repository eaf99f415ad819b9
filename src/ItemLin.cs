using UnityEngine;

[System.Serializable]
public struct displayitem
{
    public int id;
    public GameObject display;
}

public class ItemLin : MonoBehaviour
{
    public displayitem[] items;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Returns the first entry whose id matches, or null when none does; duplicate ids after the
    /// first are ignored.
    /// </summary>
    public GameObject getPrefab(int id)
    {
        foreach(displayitem d in items)
        {
            if (d.id == id)
                return d.display;
        }
        return null;
    }
}
