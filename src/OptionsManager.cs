using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Options screen: resolution dropdown, fullscreen toggle and the change-password window.
/// </summary>
public class OptionsManager : MonoBehaviour
{
    #region Resolution Info

    /// <summary>
    /// Array containg all the possible resolutions supported by the game window
    /// </summary>
    private Resolution[] screenResolutions;

    #endregion

    /// <summary>
    /// Toggle for switching to fullscreen
    /// </summary>
    public Toggle fullscreenToggle;

    /// <summary>
    /// Dropdown for switching to a different resolution
    /// </summary>
    public Dropdown resolutionsDropdown;

    #region Other Fields

    /// <summary>
    /// Game object that contains the change password window
    /// </summary>
    [SerializeField]
    private GameObject passwordWindow;

    /// <summary>
    /// InputField regarding the old password to change the password
    /// </summary>
    [SerializeField]
    private InputField oldPassword;

    /// <summary>
    /// InputField regarding the new password to change the password
    /// </summary>
    [SerializeField]
    private InputField newPassword;

    /// <summary>
    /// InputField regarding the new password's retype to change the password
    /// </summary>
    [SerializeField]
    private InputField new2Password;

    /// <summary>
    /// Text regarding warnings of password changes
    /// </summary>
    [SerializeField]
    private Text feedBackMessage;

    #endregion

    #region Setup

    /// <summary>
    /// Method to setup the fields
    /// </summary>
    private void Start()
    {
        // The supported resolutions are taken once here; dropdown indices map one to one onto this
        // array.
        screenResolutions = Screen.resolutions;

        // Listeners are added before the dropdown and toggle are filled, so setting their values
        // below already fires them and applies the current settings again.
        fullscreenToggle.onValueChanged.AddListener(delegate { OnFullScreenChange(); });
        resolutionsDropdown.onValueChanged.AddListener(delegate { OnResolutionChange(); });

        resolutionsDropdown.ClearOptions();

        var dropdownList = new System.Collections.Generic.List<Dropdown.OptionData>();
        
        var dropdownOption = 0;

        // Picks the entry matching the current window size; if several match, the last one wins,
        // and with no match it stays at 0.
        for (var i = 0; i<screenResolutions.Length; i++)
        {
            dropdownList.Add( new Dropdown.OptionData(screenResolutions[i].ToString()) );

            if (Screen.width.Equals(screenResolutions[i].width))
            {
               if (Screen.height.Equals(screenResolutions[i].height))
                {
                    dropdownOption = i;
                }
            }

        }

        fullscreenToggle.isOn = Screen.fullScreen;

        resolutionsDropdown.options = dropdownList;
        resolutionsDropdown.value = dropdownOption;

        ClosePasswordWindow();



    }


    #endregion

    #region Screen Stuff

    /// <summary>
    /// Method that is responsible for applying resolution changes
    /// </summary>
    private void OnResolutionChange()
    {
        // Keeps the current fullscreen state when changing the size.
        Screen.SetResolution(screenResolutions[resolutionsDropdown.value].width, screenResolutions[resolutionsDropdown.value].height, fullscreenToggle.isOn);
    }

    /// <summary>
    /// Method that is responsible for checking and doing fullscreen switches
    /// </summary>
    private void OnFullScreenChange()
    {
        Screen.fullScreen = fullscreenToggle.isOn;
    }

    #endregion

    #region Password change

    /// <summary>
    /// Method that will trigger a password change
    /// </summary>
    public void ProcessPasswordChange()
    {
        // Result codes come from LoginManager.TryToChangePassword: -1 wrong old password, -2
        // empty, -3 mismatch, 0 success.
        var changeResult = LoginManager.Instance.TryToChangePassword(oldPassword.text, newPassword.text, new2Password.text);

        if (changeResult == -1)
        {
            feedBackMessage.enabled = true;
            feedBackMessage.text = "Código pessoal errado";
        }
        else if (changeResult == -2)
        {
            feedBackMessage.enabled = true;
            feedBackMessage.text = "Não é permitido não ter código";
        }
        else if (changeResult == -3)
        {
            feedBackMessage.enabled = true;
            feedBackMessage.text = "Códigos não correspondem";
        }
        else
        {
            // Only success closes the window; the fields stay filled on any error so the user can
            // correct them.
            ClosePasswordWindow();
        }

    }

    /// <summary>
    /// Method that closes the password change window
    /// </summary>
    public void ClosePasswordWindow()
    {
        HideMessage();

        // Clears all three fields so typed passwords are not shown again next time.
        oldPassword.text = newPassword.text = new2Password.text = string.Empty;
        passwordWindow.SetActive(false);
    }

    /// <summary>
    /// Method that opens the password change window
    /// </summary>
    public void OpenPasswordWindow()
    {
        passwordWindow.SetActive(true);
    }

    public void HideMessage()
    {
        if (feedBackMessage.enabled)
        {
            feedBackMessage.enabled = false;
        }
    }

    #endregion
}
