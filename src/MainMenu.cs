/*
 * Runs a menu screen where ProcessClick turns integer ids into scene loads, opening or closing a
 * login window, a password check, or quitting. MainMenuButton reaches ProcessClick through the
 * static Instance, so this Start must run before any click arrives. Update reuses id 7 when Enter
 * is pressed while the login window is open. A failed login shows the feedback text, and closing
 * the login window hides it again. ToggleTutorial swaps which of two tutorial images is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public static MainMenu Instance;

    #region Editor Fields

    [SerializeField]
    private GameObject loginWindow;

    [SerializeField]
    private InputField _passwordField;

    [SerializeField]
    private Text feedbackMessage;

    private bool showingKeyboard;

    [SerializeField] private Image keyboardTutorial;
    [SerializeField] private Image gamepadTutorial;

    #endregion

    #region Setup

    private void Start()
    {
        Instance = this;
        // Closing at startup also hides the feedback message through HideMessage.
        CloseLoginWindow();

        // Starting on the gamepad image matches showingKeyboard's default of false, so the first
        // ToggleTutorial switches to the keyboard image.
        keyboardTutorial.enabled = false;
        gamepadTutorial.enabled = true;
    }

    #endregion

    #region Tick Functions

    private void Update()
    {
        if (loginWindow.activeSelf)
        {
            //If the login window is enabled and the user has pressed the Enter key, simulate the Login button click
            if (Input.GetKeyDown(KeyCode.Return))
            {
                // Enter takes the same path as the Login button, id 7.
                ProcessClick(7);
            }
        }
    }

    #endregion

    #region Process Button Clicks

    /// <summary>
    /// Method to process button clicks
    /// </summary>
    /// <param name="id">Id of the button or the id of the scene</param>
    public void ProcessClick(int id)
    {
        // Ids with no case, such as 0 or 9, do nothing.
        switch (id)
        {
            case 1:
            case 2:
            case 4:
            case 5: //Go to the scene with the given id
                // These ids double as build indices, so id 4 loads scene 4.
                SceneManager.LoadScene(id);
                break;
            case 3: //Make the Login window visible
                OpenLoginWindow();
                break;
            case 6: //Quit the game
                Application.Quit();
                break;
            case 7: //Login
                // LoginManager.Instance is assigned in that class's Start, so a login attempt
                // before then fails on a null reference.
                if (LoginManager.Instance.TryToLogin(_passwordField.text))
                {
                    SceneManager.LoadScene(3);
                }
                else
                {
                    feedbackMessage.enabled = true;
                    feedbackMessage.text = "Código errado";
                    
                }
                break;
            case 8: //Close Login window
                // Clearing the typed password means a reopened window starts empty.
                _passwordField.text = string.Empty;
                CloseLoginWindow();
                break;
        }
    }

    #endregion

    #region Window functions

    public void ToggleTutorial()
    {
        if (showingKeyboard)
        {
            showingKeyboard = false;
            gamepadTutorial.enabled = true;
            keyboardTutorial.enabled = false;

        }
        else
        {
            showingKeyboard = true;
            gamepadTutorial.enabled = false;
            keyboardTutorial.enabled = true;
        }


    }
    public void GoToMainMenu()
    {
        SceneManager.LoadScene(0);
    }

    private void OpenLoginWindow()
    {
        loginWindow.SetActive(true);
    }

    public void CloseLoginWindow()
    {
        HideMessage();
        loginWindow.SetActive(false);
    }

    #endregion

    #region Corrotines

    public void HideMessage()
    {
        if (feedbackMessage.enabled)
        {
            feedbackMessage.enabled = false;
        }
    }
    #endregion
}
