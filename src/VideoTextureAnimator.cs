/*
 * Forwards a video request to whichever of the editor and game manager references is set; if both
 * are set, both are called.
 */
using UnityEngine;

public class VideoTextureAnimator : MonoBehaviour
{
    public EditorManager _editor;
    public GameManager _gameManager;
    public bool isPlayer1;

    public void CallVideo()
    {
        if(_editor != null)
        {
            _editor.PlayVideo();
        }

        if(_gameManager != null)
        {
            _gameManager.PlayQuestionVideo(isPlayer1);
        }
    }
}
