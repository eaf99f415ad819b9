/*
 * Makes an item follow a holder's Transform each frame while held. Pickup turns off its Rigidbody
 * physics and sets the target, and Drop turns physics back on and clears the target.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
    private Transform target;
    public int id;

    // Update is called once per frame
    void Update()
    {
        if (target != null)
            this.transform.position = target.position;
    }

    public void Pickup(Transform t)
    {
        GetComponent<Rigidbody>().isKinematic = true;

        Debug.Log("YOU GOT ME");

        target = t;
    }

    public void Drop()
    {
        GetComponent<Rigidbody>().isKinematic = false;
        Debug.Log("YOU Dropped ME");
        target = null;
    }
}
