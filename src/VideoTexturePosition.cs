/*
 * Each LateUpdate, pins a UI rect to the screen position of the player's current room as seen by
 * that player's camera.
 */
using UnityEngine;

public class VideoTexturePosition : MonoBehaviour
{
    public GameManager _gameManager;
    public bool isPlayer1;
    public Camera playerCamera;
    RectTransform _myRect;

    void Start()
    {
        _myRect = GetComponent<RectTransform>();
    }

    private void LateUpdate()
    {
        Vector3 res = Vector3.zero;
        if (isPlayer1 && _gameManager.player1CurrentRoom != null)
        {
            res = playerCamera.WorldToScreenPoint(_gameManager.player1CurrentRoom.transform.position);
        } 
        else if (!isPlayer1 && _gameManager.player2CurrentRoom != null)
        {
            res = playerCamera.WorldToScreenPoint(_gameManager.player2CurrentRoom.transform.position);
        }

        // Screen pixels become 0–1 fractions of the camera's pixel size, clamped so an off-screen
        // room sticks to the edge. With no room, res stays zero and the rect anchors at (0, 1).
        float x = res.x / playerCamera.pixelWidth;
        float y = res.y / playerCamera.pixelHeight;
        y = Mathf.Clamp01(y);
        x = Mathf.Clamp01(x);

        // The axes are swapped: fraction y becomes anchor x, and 1 − x becomes anchor y. Example:
        // x 0.25 and y 0.75 give anchor (0.75, 0.75).
        _myRect.anchorMax = _myRect.anchorMin = new Vector2(y, 1 - x);
        // A zero offset puts the rect exactly on its anchor; its world z is then flattened to 0.
        _myRect.anchoredPosition = Vector2.zero;
        Vector3 v = _myRect.position;
        v.z = 0;
        _myRect.position = v;
    }
}
