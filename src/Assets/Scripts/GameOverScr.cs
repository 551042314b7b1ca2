/*
 * Loads the scene at build index 0 from a button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverScr : MonoBehaviour
{
    public void MainMenu()
    {
        SceneManager.LoadScene(0);
    }
}
