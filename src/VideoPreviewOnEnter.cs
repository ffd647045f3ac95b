/*
 * Turns an object into a hover preview. Its clip plays while the pointer is over it and returns to
 * a still frame when the pointer leaves, and a click passes a separate clip and frame to
 * GalleryManager.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Video;

public class VideoPreviewOnEnter : MonoBehaviour, IPointerEnterHandler,  IPointerClickHandler, IPointerExitHandler
{
    VideoPlayer _player;

    [SerializeField]
    VideoClip _explanation;

    [SerializeField]
    Sprite _windowFrame;

    /// <summary>
    /// Needs a VideoPlayer on the same object; preparing and stepping one frame leaves a frame
    /// showing before any hover.
    /// </summary>
    void Start()
    {
        _player = GetComponent<VideoPlayer>();
        _player.Prepare();
        _player.StepForward();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        GalleryManager.Instance.PlayVideo(_explanation, _windowFrame);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        _player.Play();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // Repeats Start's steps so the preview returns to its still frame.
        _player.Stop();
        _player.Prepare();
        _player.StepForward();
    }
}
