/*
 * Lets a button open a file picker and show the chosen file's contents. Start hooks the button's
 * click to OnClick, which opens the panel and, if a path comes back, starts a coroutine that loads
 * the file and writes its text into output.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections;
using System;
using UnityEngine.EventSystems;
using SFB;

[RequireComponent(typeof(Button))]
public class CanvasSampleOpenFileText : MonoBehaviour, IPointerDownHandler
{
    public bool Multiselect = false;
    public string Title = string.Empty;
    public string FileName = string.Empty;
    public string Directory = string.Empty;
    public string Extension = string.Empty;
    public Text output;

    public void OnPointerDown(PointerEventData eventData)
    {
    }

    void Start() 
    {
        Button btn = GetComponent<Button>();
        btn.onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        var paths = StandaloneFileBrowser.OpenFilePanel(Title, Directory, Extension, Multiselect);
        if (paths.Length > 0) 
        {
            // Only the first path is used, even when Multiselect allows several; Uri turns the
            // local path into a file URL that WWW can load.
            StartCoroutine(OutputRoutine(new System.Uri(paths[0]).AbsoluteUri));
        }
    }

    private IEnumerator OutputRoutine(string url) 
    {
        var loader = new WWW(url);
        // Yielding the loader pauses the coroutine until loading finishes, so the text is read
        // only once it is complete.
        yield return loader;
        output.text = loader.text;
    }
}
