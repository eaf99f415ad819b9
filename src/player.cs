/*
 * Loads the scene named TaterSalad when play is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class player : MonoBehaviour
{
    public void play()
    {
        SceneManager.LoadScene("TaterSalad");
    }
}
