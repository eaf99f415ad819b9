/*
 * Loads the scene named MainMenu when menu is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ToMenu : MonoBehaviour
{
    public void menu()
    {
        SceneManager.LoadScene("MainMenu");
    }

}
