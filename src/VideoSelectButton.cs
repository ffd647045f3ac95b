/*
 * On click, reports the sibling index of this button's parent to EditorManager as the chosen
 * video.
 */
using UnityEngine;
using UnityEngine.UI;

public class VideoSelectButton : MonoBehaviour
{
    Button _myButton;
    
    void Start()
    {
        _myButton = GetComponent<Button>();

        _myButton.onClick.AddListener(SelectVideo);
    }

    void SelectVideo()
    {
        // Index 0 is this object's own transform, so [1] is its parent, and a parent must exist.
        EditorManager.Instance.ProcessVideoSelection(GetComponentsInParent<Transform>()[1].GetSiblingIndex());
    }
}
