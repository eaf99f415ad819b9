using UnityEngine;
using UnityEngine.UI;

public class Pipe : MonoBehaviour
{
    public BoxColor color;

    public Text t;
    public GameObject winScreen;

    /// <summary>
    /// Static counters are shared by all pipes, so any colour's shipments count toward the same
    /// goal.
    /// </summary>
    private static int wincount = 5;
    /// <summary>
    /// Static fields are not reset when the scene reloads, so Start sets the shipped count back to 0
    /// for each new game.
    /// </summary>
    private static int boxesShipped = 0;

    // Start is called before the first frame update
    void Start()
    {
        boxesShipped = 0;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "item")
        {
            // Id 3 marks a closed box; such objects must carry both Item and ClosedBox.
            if (other.GetComponent<Item>().id == 3)
            {
                // GET BOXED ITEMS
                if (other.GetComponent<ClosedBox>().color == color)
                {
                    Destroy(other.gameObject);
                    boxesShipped++;
                    t.text = ("Shipped: " + boxesShipped + "/" + wincount);
                }

                // The win check runs even when the colour doesn't match, after the count has
                // already been reached.
                if (boxesShipped >= wincount) {
                    winScreen.SetActive(true);
                    Debug.Log("you Win!!!");
                }
            }
        }
    }
}
