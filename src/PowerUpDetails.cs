using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the Text fields that show a powerup's name and description.
/// </summary>
public class PowerUpDetails : MonoBehaviour
{
    /// <summary>
    /// power-up name text
    /// </summary>
    public Text pName;

    /// <summary>
    /// power-up description text
    /// </summary>
    public Text pDescription;
}
