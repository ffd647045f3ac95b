using UnityEngine;
using UnityEngine.UI;
using SFB;

/// <summary>
/// Receives video file paths either from the file browser panel or from a drag-and-drop source.
/// </summary>
public class LoadFileManager : MonoBehaviour
{
    private string _path;
    //InputField for the URL of an external image, is empty by default
    [SerializeField]
    private InputField _urlUI;

    /// <summary>
    /// Method called when the user clicks the load file button
    /// Opens a Standalone File Browser panel with video filters and is able to select multiple files at the same time
    /// </summary>
    public void ProcessClick()
    {
        var extensions = new[]
        {
            new ExtensionFilter("Video Files", new[] { "mp4", "mpg", "mpeg", "dv", "m4v", "ogv", "vp8", "webm" }),
        };

        // The last argument allows multiple selection, so the result may hold several paths.
        WriteResult(StandaloneFileBrowser.OpenFilePanel("Open File", string.Empty, extensions, true));
    }

    /// <summary>
    /// Method that fills the string _path with all the path's the user clicked on
    /// </summary>
    /// <param name="paths"></param>
    public void WriteResult(string[] paths)
    {
        // A cancelled panel returns an empty array; returning here keeps the previous _path
        // instead of clearing it.
        if (paths.Length == 0)
        {
            return;
        }

        _path = string.Empty;
        // Joins every path with a trailing newline, e.g. two files give "a.mp4\nb.mp4\n".
        foreach (var b in paths)
        {
            _path += b + "\n";
        }

        print(_path);
    }

    /// <summary>
    /// Method that gets the path of the drag-and-drop file
    /// </summary>
    /// <param name="path"></param>
    public void WriteResult(string path)
    {
        _path = path;

        print(_path);
    }



}
