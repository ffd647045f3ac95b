/*
 * Plays a given VideoClip in a popup window. PlayVideo assigns the clip, shows the window with the
 * supplied frame sprite and starts playback, and the player's loopPointReached event hides the
 * window when the clip ends. GoToMainMenu loads build-index scene 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;

public class GalleryManager : MonoBehaviour
{
    public static GalleryManager Instance;

    [SerializeField] private GameObject _videoWindow;
    private VideoPlayer _player;

    private void Start()
    {
        Instance = this;

        _player = GetComponent<VideoPlayer>();
        _player.loopPointReached += CloseWindow;

        _videoWindow.SetActive(false);
    }

    public void PlayVideo(VideoClip video, Sprite windowFrame)
    {
        _player.clip = video;

        _videoWindow.SetActive(true);
        _videoWindow.GetComponent<UnityEngine.UI.Image>().sprite = windowFrame;

        _player.Play();
    }

    void CloseWindow(VideoPlayer vp)
    {
        _videoWindow.SetActive(false);
    }

    public void GoToMainMenu()
    {
        SceneManager.LoadScene(0);
    }
}
