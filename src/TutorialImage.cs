/*
 * Clicking this UI element toggles the tutorial through MainMenu.Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TutorialImage : MonoBehaviour , IPointerClickHandler
{
	public void OnPointerClick(PointerEventData eventData)
    {
        MainMenu.Instance.ToggleTutorial();
    }

}
