/*
 * Edits the quiz question list held in SaveDataManager.Instance.saveData.questions. The dropdown's
 * options run parallel to that list, index for index, and index 0 is a placeholder entry added
 * with the first question, so dropdown value 0 means no question is open and the edit fields are
 * hidden. UpdateData copies field edits into the open question, and AddQuestion and RemoveQuestion
 * change both lists together. A video is picked as a bare file name from the Videos folder and
 * combined with videosPath when loaded, while the animator's Playing flag follows playback. Tab
 * and left Shift+Tab move focus between fields.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;

public class EditorManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it stays null until this component has started.
    /// </summary>
    public static EditorManager Instance;

    [SerializeField] private GameObject videoTemplatePrefab, videoSelectionUI;

    [SerializeField] private Dropdown _questionSelector;
    [SerializeField] private InputField _question, _correctAnswer, _wrongAnswer1, _wrongAnswer2;

    [SerializeField] private Text _questionURL;
    [SerializeField] private Image _urlBox;
    [SerializeField] private Text _videoLabel;
    [SerializeField] private Button _removeButton, _browseButton, _playVideoButton;

    /// <summary>
    /// Index of the open question in both saveData.questions and the dropdown options; 0 is the
    /// placeholder entry, not an editable question.
    /// </summary>
    private int _selectedQuestion;

    private UnityEngine.EventSystems.EventSystem system;

    VideoPlayer _videoPlayer;
    public RawImage videoTexture;

    string previousURL;
    bool questionChanged = false;
    [SerializeField] Animator videoTextureAnimator;

    string videosPath;

    private string _path;

    /// <summary>
    /// Empty until the selection window is first opened; LoadVideos replaces it each time the
    /// window opens.
    /// </summary>
    System.IO.FileInfo[] filesInfo = new System.IO.FileInfo[0];

    private void Start()
    {
        Instance = this;

        // GetFullPath resolves the "..", so a dataPath of /Game/App_Data gives /Game/Videos.
        videosPath = System.IO.Path.GetFullPath(System.IO.Path.Combine(Application.dataPath, "../Videos"));

        videoSelectionUI.SetActive(false);

        // Expects a VideoPlayer on this same GameObject; every video method here uses it.
        _videoPlayer = GetComponent<VideoPlayer>();

        system = UnityEngine.EventSystems.EventSystem.current;

        // Save data is initialised first because FillDropDown reads saveData.questions.
        SaveDataManager.Instance.InitSaveData();
        FillDropDown();

        // Lowers the animator's Playing flag whenever a clip reaches its end.
        _videoPlayer.loopPointReached += EndReached;
    }

    private void Update()
    {
        // Tab alone moves focus down the Selectable navigation; only LeftShift counts as Shift, so
        // right Shift+Tab also moves down.
        if (Input.GetKeyDown(KeyCode.Tab) && !Input.GetKey(KeyCode.LeftShift))
        {
            Selectable next = null;
            // If there was a next input field, go to it
            if (system.currentSelectedGameObject != null)
            {
                next = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();
            }
            if (next != null)
            {
                InputField inputfield = next.gameObject.GetComponent<InputField>();
                if (inputfield != null)
                {
                    // The field gets a simulated pointer click before being selected, so it
                    // handles focus as it would from a mouse click.
                    inputfield.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(system));
                }

                system.SetSelectedGameObject(next.gameObject, new UnityEngine.EventSystems.BaseEventData(system));
            }

        }

        // Left Shift+Tab mirrors the block above but moves focus up.
        if (Input.GetKeyDown(KeyCode.Tab) && Input.GetKey(KeyCode.LeftShift))
        {
            Selectable previous = null;
            // If there was a previous input field, go to it
            if (system.currentSelectedGameObject != null)
            {
                previous = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnUp();
            }
            if (previous != null)
            {
                InputField inputfield = previous.gameObject.GetComponent<InputField>();
                if (inputfield != null)
                {
                    inputfield.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(system));
                }

                system.SetSelectedGameObject(previous.gameObject, new UnityEngine.EventSystems.BaseEventData(system));
            }

        }
    }

    public void SaveQuestions()
    {
        SaveDataManager.Instance.StoreSaveData();
    }

    private void ResetQuestions()
    {
        SaveDataManager.Instance.InitSaveData();
    }

    /// <summary>
    /// Id 0 stores the save data, id 1 re-initialises it, and any other id changes nothing; every
    /// id then loads build-index scene 0.
    /// </summary>
    public void ProcessButtonClick(int id)
    {
        switch (id)
        {
            case 0: SaveQuestions(); break;
            case 1: ResetQuestions(); break;
        }

        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// With no questions, the dropdown gets one message option that maps to no question; otherwise
    /// option i is questions[i].question, so index 0 is the placeholder. Fields stay hidden because
    /// value 0 is never editable.
    /// </summary>
    private void FillDropDown()
    {
        List<Dropdown.OptionData> optionList = new List<Dropdown.OptionData>(0);

        if (SaveDataManager.Instance.saveData.questions.Count == 0)
        {
            optionList.Add(new Dropdown.OptionData("Não existem questões"));
            _questionSelector.options = optionList;
            _questionSelector.value = 0;
        }
        else
        {
            for (int i = 0; i < SaveDataManager.Instance.saveData.questions.Count; i++)
            {
                optionList.Add(new Dropdown.OptionData(SaveDataManager.Instance.saveData.questions[i].question));
            }
            
            _questionSelector.options = optionList;
            _questionSelector.value = 0;
        }

        HideFields();
    }

    /// <summary>
    /// Takes the dropdown value as the open question; value 0 (placeholder or message option) hides
    /// the fields, and any other value fills them from questions[value].
    /// </summary>
    public void LoadQuestion()
    {
        _selectedQuestion = _questionSelector.value;

        if (_selectedQuestion == 0)
        {
            HideFields();
        }

        else
        {
            ShowFields();

            _question.text = SaveDataManager.Instance.saveData.questions[_selectedQuestion].question;
            _correctAnswer.text = SaveDataManager.Instance.saveData.questions[_selectedQuestion].correctAnswer;
            _wrongAnswer1.text = SaveDataManager.Instance.saveData.questions[_selectedQuestion].wrongAnswer1;
            _wrongAnswer2.text = SaveDataManager.Instance.saveData.questions[_selectedQuestion].wrongAnswer2;

            if (!string.IsNullOrEmpty(SaveDataManager.Instance.saveData.questions[_selectedQuestion].questionURL))
            {
                _questionURL.text = SaveDataManager.Instance.saveData.questions[_selectedQuestion].questionURL;
                // The stored name is relative to videosPath, so clip.mp4 loads from
                // .../Videos/clip.mp4.
                _videoPlayer.url = System.IO.Path.GetFullPath(System.IO.Path.Combine(videosPath, SaveDataManager.Instance.saveData.questions[_selectedQuestion].questionURL));
            }
            else
            {
                // The label gets a placeholder message and the player a single-space URL, so no
                // earlier question's video stays assigned.
                _questionURL.text = "Sem video selecionado...";
                _videoPlayer.url = " ";
            }

            // Resets the Playing flag because the newly assigned URL has not been started.
            videoTextureAnimator.SetBool("Playing", false);
        }
    }

    /// <summary>
    /// Copies one input into the open question: 0 question text, 1 correct answer, 2 and 3 wrong
    /// answers, 4 video label; other ids do nothing.
    /// </summary>
    public void UpdateData(int id)
    {
        switch(id)
        {
            case 0:
                SaveDataManager.Instance.saveData.questions[_selectedQuestion].question = _question.text;
                // Case 0 also renames the dropdown option and sets the caption directly, since
                // changing an option's text does not redraw the label already shown.
                _questionSelector.options[_selectedQuestion].text = _question.text;
                _questionSelector.captionText.text = _question.text;
                break;
            case 1:
                SaveDataManager.Instance.saveData.questions[_selectedQuestion].correctAnswer = _correctAnswer.text;
                break;
            case 2:
                SaveDataManager.Instance.saveData.questions[_selectedQuestion].wrongAnswer1 = _wrongAnswer1.text;
                break;
            case 3:
                SaveDataManager.Instance.saveData.questions[_selectedQuestion].wrongAnswer2 = _wrongAnswer2.text;
                break;
            case 4:
                SaveDataManager.Instance.saveData.questions[_selectedQuestion].questionURL = _questionURL.text;
                break;
        }
    }

    /// <summary>
    /// The first add also inserts the placeholder entry at index 0, so an empty list grows to two
    /// entries; later adds append one. Either way the new question is last in both lists.
    /// </summary>
    public void AddQuestion()
    {
        List<Dropdown.OptionData> optionList;

        if (SaveDataManager.Instance.saveData.questions.Count == 0)
        {
            optionList = new List<Dropdown.OptionData>(0);
            optionList.Add(new Dropdown.OptionData("Selecione uma questão..."));
            SaveDataManager.Instance.saveData.questions.Add(new QuestionData("Selecione uma questão...", string.Empty, string.Empty, string.Empty, string.Empty));
            optionList.Add(new Dropdown.OptionData("Questão..."));
            SaveDataManager.Instance.saveData.questions.Add(new QuestionData("Questão...", string.Empty, string.Empty, string.Empty, string.Empty));
        }

        else
        {
            optionList = _questionSelector.options;
            optionList.Add(new Dropdown.OptionData("Questão..."));
            SaveDataManager.Instance.saveData.questions.Add(new QuestionData("Questão...", string.Empty, string.Empty, string.Empty, string.Empty));
        }

        _questionSelector.options = optionList;
        // Count is one past the last index, but Dropdown clamps its value, so with 2 options,
        // value 2 selects index 1, the new question.
        _questionSelector.value = optionList.Count;

        // Set directly instead of being read back from the dropdown value.
        _selectedQuestion = optionList.Count - 1;

        _questionURL.text = "Sem video selecionado...";
        ShowFields();
    }

    public void RemoveQuestion()
    {
        List<Dropdown.OptionData> optionList;

        // Count 2 means the placeholder plus one real question, so removing it empties the list
        // and restores the message option.
        if (SaveDataManager.Instance.saveData.questions.Count == 2)
        {
            optionList = new List<Dropdown.OptionData>(0);
            optionList.Add(new Dropdown.OptionData("Não existem questões"));
            _questionSelector.options = optionList;
            _questionSelector.value = 0;
            SaveDataManager.Instance.saveData.questions = new List<QuestionData>(0);
            HideFields();
        }

        else
        {
            // The same index is removed from both lists and the selection steps back one: with 4
            // entries and index 3 open, index 3 is removed and index 2 is selected.
            optionList = _questionSelector.options;
            optionList.RemoveAt(_selectedQuestion);
            SaveDataManager.Instance.saveData.questions.RemoveAt(_selectedQuestion);
            _selectedQuestion--;

            _questionSelector.options = optionList;
            _questionSelector.value = _selectedQuestion;
        }
    }

    /// <summary>
    /// ShowFields and HideFields toggle the same controls, so a new edit control must be added to
    /// both.
    /// </summary>
    private void ShowFields()
    {
        _question.gameObject.SetActive(true);
        _correctAnswer.gameObject.SetActive(true);
        _wrongAnswer1.gameObject.SetActive(true);
        _wrongAnswer2.gameObject.SetActive(true);
        _removeButton.gameObject.SetActive(true);

        _questionURL.gameObject.SetActive(true);
        _browseButton.gameObject.SetActive(true);
        _playVideoButton.gameObject.SetActive(true);
        _urlBox.enabled = true;
        _videoLabel.enabled = true;
    }

    private void HideFields()
    {
        _question.gameObject.SetActive(false);
        _correctAnswer.gameObject.SetActive(false);
        _wrongAnswer1.gameObject.SetActive(false);
        _wrongAnswer2.gameObject.SetActive(false);
        _removeButton.gameObject.SetActive(false);

        _questionURL.gameObject.SetActive(false);
        _browseButton.gameObject.SetActive(false);
        _playVideoButton.gameObject.SetActive(false);
        _urlBox.enabled = false;
        _videoLabel.enabled = false;
    }

    public void ProcessFileExplorer()
    {
        // The window is activated first because GetComponentInChildren skips inactive objects by
        // default, and the layout group is looked up inside it.
        videoSelectionUI.SetActive(true);
        
        foreach(Transform t in videoSelectionUI.GetComponentInChildren<VerticalLayoutGroup>().transform)
        {
            // Old rows are cleared before the new listing; Destroy takes effect at frame end, so
            // old and new rows briefly coexist.
            Destroy(t.gameObject);
        }

        LoadVideos();
    }

    public void CloseSelectionWindow()
    {
        videoSelectionUI.SetActive(false);
    }

    void LoadVideos()
    {
        System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(videosPath);

        // Lists every file in the folder, with no filter on type (none when the folder is missing);
        // row order matches filesInfo, which ProcessVideoSelection indexes.
        filesInfo = dirInfo.Exists ? dirInfo.GetFiles() : new System.IO.FileInfo[0];

        foreach(var file in filesInfo)
        {
            var go = Instantiate(videoTemplatePrefab, videoSelectionUI.GetComponentInChildren<VerticalLayoutGroup>().transform);
            go.GetComponentInChildren<Text>().text = file.Name;
        }
    }

    /// <summary>
    /// Stores only the file name, which LoadQuestion and RequestVideo later combine with
    /// videosPath; save data is written here directly, so UpdateData(4) is not involved.
    /// </summary>
    public void ProcessVideoSelection(int videoIndex)
    {
        _questionURL.text = filesInfo[videoIndex].Name;
        SaveDataManager.Instance.saveData.questions[_selectedQuestion].questionURL = filesInfo[videoIndex].Name;
        CloseSelectionWindow();
    }

    /// <summary>
    /// An empty array changes nothing; otherwise each path is followed by a newline, so ["a.mp4",
    /// "b.mp4"] gives "a.mp4\nb.mp4\n", and that whole text becomes the question's stored name.
    /// </summary>
    public void WriteResult(string[] paths)
    {
        if (paths.Length == 0)
        {
            return;
        }

        _path = "";
        foreach (var p in paths)
        {
            _path += p + "\n";
        }

        _questionURL.text = _path;
        SaveDataManager.Instance.saveData.questions[_selectedQuestion].questionURL = _questionURL.text;
    }

    /// <summary>
    /// Only records and logs the path; neither the label nor save data changes.
    /// </summary>
    public void WriteResult(string path)
    {
        _path = path;
        print(_path);
    }

    public void PlayVideo()
    {
        // Plays whatever URL LoadQuestion or RequestVideo last assigned.
        _videoPlayer.Play();
    }

    public void RequestVideo()
    {
        // The length test skips a question with no video or a very short name; the label may show
        // the placeholder, so the name is read from save data.
        if (SaveDataManager.Instance.saveData.questions[_selectedQuestion].questionURL != null && SaveDataManager.Instance.saveData.questions[_selectedQuestion].questionURL.Length > 7)
        {
            // Only sets the URL and raises the Playing flag; playback itself starts in PlayVideo.
            _videoPlayer.url = System.IO.Path.GetFullPath(System.IO.Path.Combine(videosPath, SaveDataManager.Instance.saveData.questions[_selectedQuestion].questionURL));
            videoTextureAnimator.SetBool("Playing", true);
        }
    }

    void EndReached(VideoPlayer vp)
    {
        videoTextureAnimator.SetBool("Playing", false);
    }
}
