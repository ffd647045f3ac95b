using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Menu button that swaps sprite and text colour on hover and passes its id to MainMenu on click.
/// </summary>
public class MainMenuButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    #region Editor Fields

    /// <summary>
    /// Color definition for the text of the button when the button is deselected
    /// </summary>
    [SerializeField]
    private Color deselectedTextColor;

    /// <summary>
    /// Color definition for the text of the button when the button is selected
    /// </summary>
    [SerializeField]
    private Color selectedTextColor;

    /// <summary>
    /// Sprite definition for the button when the button is deselected
    /// </summary>
    [SerializeField]
    private Sprite deselectedSprite;

    /// <summary>
    /// Sprite definition for the button when the button is selected
    /// </summary>
    [SerializeField]
    private Sprite selectedSprite;

    #endregion

    #region Info

    /// <summary>
    /// Image component of the GameObject
    /// </summary>
    private Image _myImage;

    /// <summary>
    /// Text component of the GameObject
    /// </summary>
    private Text _myText;

    /// <summary>
    /// ID of this button
    /// </summary>
    [SerializeField]
    private int sceneID;

    #endregion

    #region Setup

    /// <summary>
    /// Method to setup the button's components
    /// </summary>
    private void Start()
    {
        // Needs an Image on the same object and a Text among its children; otherwise the hover
        // handlers would fail.
        _myImage = GetComponent<Image>();
        _myImage.sprite = deselectedSprite;
        _myText = GetComponentInChildren<Text>();
        _myText.color = deselectedTextColor;
    }

    #endregion

    #region Implementation

    /// <summary>
    /// Method to do something when the user clicks on the button
    /// Calls the MainMenu manager, in this case the process click method, which will process whatever needs to be done after the action
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerClick(PointerEventData eventData)
    {
        // sceneID is handed to ProcessClick as is, so it can be a scene index or an action code
        // such as 3 (open login) or 6 (quit).
        MainMenu.Instance.ProcessClick(sceneID);
    }

    /// <summary>
    /// Method to do something when the mouse cursor is above the button
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerEnter(PointerEventData eventData)
    {
        _myImage.sprite = selectedSprite;
        _myText.color = selectedTextColor;
    }

    /// <summary>
    /// Method to do something when the mouse cursor has left the button
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerExit(PointerEventData eventData)
    {
        _myImage.sprite = deselectedSprite;
        _myText.color = deselectedTextColor;
    }

    #endregion
}
