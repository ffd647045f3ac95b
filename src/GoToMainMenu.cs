/*
 * Loads the scene at build index 0 when its method is called.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GoToMainMenu : MonoBehaviour
{
    public void GoToMainMenulol()
    {
        
        SceneManager.LoadScene(0);
    }
}
