using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Timer : MonoBehaviour
{
    public Text t;
    public GameObject restartButton;
    float timer = 0f;
    float timelimit = 120f;

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        // Shows the remaining seconds unrounded, so many decimal places appear.
        t.text = ("0:" + (timelimit - timer) + " s");
        // The check repeats every frame after time runs out, with no stop.
        if (timer > timelimit) {
            restartButton.SetActive(true);
            t.enabled = false;
            Debug.Log("YOU LOSE");
        }
    }

    public void restart()
    {
        // Reloads the same scene by name.
        SceneManager.LoadScene("TaterSalad");
    }
}
