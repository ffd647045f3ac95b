/*
 * Builds a solid red PNG in memory when the object wakes, then on each button click asks for a
 * save location and writes those bytes there.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UnityEngine.EventSystems;
using SFB;

[RequireComponent(typeof(Button))]
public class CanvasSampleSaveFileImage: MonoBehaviour, IPointerDownHandler
{
    public string Title = string.Empty;
    public string Directory = string.Empty;
    public string FileName = string.Empty;
    public string Extension = string.Empty;

    private byte[] _textureBytes;

    void Awake()
    {
        // 100 × 100 pixels, all set to red by the nested loop; RGB24 has no alpha channel.
        var width = 100;
        var height = 100;
        var texture = new Texture2D(width, height, TextureFormat.RGB24, false);
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                texture.SetPixel(x, y, Color.red);
            }
        }
        texture.Apply();
        _textureBytes = texture.EncodeToPNG();
        // Only the encoded bytes are kept, so the texture is destroyed right away.
        GameObject.Destroy(texture);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    void Start()
    {
        Button btn = GetComponent<Button>();
        btn.onClick.AddListener(OnClick);
    }

    public void OnClick()
    {
        var path = StandaloneFileBrowser.SaveFilePanel(Title, Directory, FileName, Extension);
        // A null or empty path skips the write; otherwise WriteAllBytes creates the file or
        // overwrites an existing one.
        if (!string.IsNullOrEmpty(path))
        {
            File.WriteAllBytes(path, _textureBytes);
        }
    }
}
