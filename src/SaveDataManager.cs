/*
 * Keeps the game's saved questions in a single binary file next to the application's data folder.
 * InitSaveData resolves the path and either loads the file or starts with an empty SaveData, so it
 * must be called before saveData or StoreSaveData is used. StoreSaveData writes the current object
 * back over the file.
 */
using UnityEngine;

using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;

public class SaveDataManager : MonoBehaviour
{
    public static SaveDataManager Instance;
    
    private const string SAVE_DATA_FILE = "save.dat";

    private string _saveDataPath;

    private SaveData _saveData;

    public SaveData saveData
    {
        get
        {
            return _saveData;
        }
    }


    public void InitSaveData()
    {
        // Application.dataPath plus "../" resolves to its parent folder, so the file is save.dat
        // in the folder that contains the data folder.
        _saveDataPath = Path.GetFullPath(Path.Combine(Path.Combine(Application.dataPath, "../"), SAVE_DATA_FILE));

        if (File.Exists(_saveDataPath))
        {
            LoadSaveData();
        }
        else
        {
            CreateSaveData();
        }
    }

    /* *** METHODS *** */
    void Awake()
    {
        Instance = this;
    }

    private void CreateSaveData()
    {
        _saveData = new SaveData();
        
    }

    private void LoadSaveData()
    {
        BinaryFormatter bf = new BinaryFormatter();
        bf.Binder = new SaveDataBinder();
        // The stream is closed even if Deserialize throws, for example on an unlisted type or a
        // corrupt file.
        using FileStream file = File.Open(_saveDataPath, FileMode.Open);
        // The cast expects the file's root object to be a SaveData; any other root type throws
        // InvalidCastException.
        _saveData = (SaveData)bf.Deserialize(file);
        file.Close();
    }

    public void StoreSaveData()
    {
        BinaryFormatter bf = new BinaryFormatter();
        // File.Create truncates an existing file, so each store replaces the whole previous save.
        FileStream file = File.Create(_saveDataPath);
        bf.Serialize(file, _saveData);
        file.Close();
    }

    // Only the save data types may be read back from the file.
    private sealed class SaveDataBinder : SerializationBinder
    {
        private static readonly Type[] AllowedTypes =
        {
            typeof(SaveData),
            typeof(QuestionData),
            typeof(QuestionData[]),
            typeof(List<QuestionData>)
        };

        /// <summary>
        /// Matches on the type's full name only and ignores assemblyName; an unlisted name throws,
        /// which aborts Deserialize in LoadSaveData.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            for (int i = 0; i < AllowedTypes.Length; i++)
            {
                if (AllowedTypes[i].FullName == typeName)
                    return AllowedTypes[i];
            }
            throw new SerializationException("Unexpected type in save data: " + typeName);
        }
    }
}

[System.Serializable]
public class QuestionData
{
    public string question;
    public string correctAnswer;
    public string wrongAnswer1;
    public string wrongAnswer2;
    public string questionURL;

    /// <summary>
    /// Arguments are stored in order: question text, correct answer, the two wrong answers, then
    /// the question's URL.
    /// </summary>
    public QuestionData(string q, string c, string w1, string w2, string qURL)
    {
        question = q;
        correctAnswer = c;
        wrongAnswer1 = w1;
        wrongAnswer2 = w2;
        questionURL = qURL;
    }
}

[System.Serializable]
public class SaveData
{
    // Questions List
    public List<QuestionData> questions;

    /// <summary>
    /// A new save starts with an empty, non-null question list.
    /// </summary>
    public SaveData()
    {
        questions = new List<QuestionData>(0);
    }
}
