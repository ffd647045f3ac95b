using UnityEngine;

/// <summary>
/// Holds the password for the protected area and persists changes through PlayerPrefs under the key
/// "Password".
/// </summary>
public class LoginManager : MonoBehaviour
{
    public static LoginManager Instance;

    private const string DEFAULT_PASSWORD = "<default-password>";

    private string _currentPassword;

    public string currentPassword
    {
        get { return _currentPassword; }
    }

    private void Start()
    {
        // Set in Start, so other scripts reaching Instance earlier in the same frame would still
        // see null.
        Instance = this;
        // Falls back to the built-in default until a password has been saved once.
        _currentPassword = PlayerPrefs.GetString("Password", DEFAULT_PASSWORD);
    }

    public bool TryToLogin(string insertedPassword)
    {
        // Comparison is exact and case-sensitive.
        if (insertedPassword.Equals(_currentPassword))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Method that checks for empty strings and for a wrong old password
    /// If all is correct then it changes the password
    /// </summary>
    /// <param name="oldPassword"></param>
    /// <param name="newPassword"></param>
    /// <param name="confirmNewPassword"></param>
    /// <returns></returns>
    public int TryToChangePassword(string oldPassword, string newPassword, string confirmNewPassword)
    {
        // Returns 0 on success, -1 for a wrong old password, -2 for an empty new or confirm value,
        // -3 for a mismatch; checks run in that order, so a wrong old password is reported before
        // any other problem.
        if (oldPassword != _currentPassword) return -1;

        if (newPassword.Length <= 0 || confirmNewPassword.Length <= 0) return -2;

        if (newPassword != confirmNewPassword) return -3;   

        _currentPassword = newPassword;
        PlayerPrefs.SetString("Password", newPassword);
        // Saves right away so the new password survives a crash or forced quit.
        PlayerPrefs.Save();

        return 0;
    }
}
