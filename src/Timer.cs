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

        // Shows the remaining time in whole seconds, rounded up.
        t.text = ("0:" + Mathf.CeilToInt(timelimit - timer) + " s");
        // Once time runs out the component stops itself, so this happens once.
        if (timer > timelimit) {
            restartButton.SetActive(true);
            t.enabled = false;
            Debug.Log("YOU LOSE");
            enabled = false;
        }
    }

    public void restart()
    {
        // Reloads the same scene by name.
        SceneManager.LoadScene("TaterSalad");
    }
}
