using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using System.Collections;
using System.Text;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;

public class GameProgress : MonoBehaviour
{
    //=======
    //Setup
    //=======
    const string PlayerPrefsKey = "autosave";

    [Serializable]
    public class Level
    {
        public string levelName;
        public byte objectiveCount;   
    }

    public static GameProgress instance = null;

    [Tooltip("DO NOT EDIT!")]
    public string pppw;
    [Tooltip("DO NOT EDIT!")]
    public string pps;
    bool saving = false;
    [HideInInspector]
    public bool processing = false;
    public GameObject showLoadingSave;
    public Text loadingInfo;
    Texture2D savedImage = null;

    //Things to save for progress
    [Tooltip("DO NOT CHANGE ORDER!")]
    public Level[] levels; 
    [Tooltip("DO NOT CHANGE ORDER!")]
    public string[] keys;


    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
        ZPlayerPrefs.Initialize(pppw, pps);
    }

    public string BuildSave()
    {
        string s = "BT:";//Playing Time
        s += GameManager.TotalPlayingTime.TotalMilliseconds + ":";
        s += ZPlayerPrefs.HasKey("AdFree") ? 1 : 0;//adfree or not
        s += "-";

        foreach (Level thisLevel in levels)
        {
            s += ZPlayerPrefs.GetInt(thisLevel.levelName + "blocks", 0, true).ToString();

            for (byte i = 0; i < thisLevel.objectiveCount; i++)
            {
                s += ZPlayerPrefs.GetInt(thisLevel.levelName + "objective" + i, 0, true).ToString();
            }
            s += ":";
        }
        s = s.TrimEnd(':');
        s += "-";

        foreach (string thisKey in keys)
        {
            s += ZPlayerPrefs.GetInt(thisKey, 0, true).ToString();
            s += ":";
        }
        s = s.TrimEnd(':');

        ZPlayerPrefs.SetString(PlayerPrefsKey, s);

        return s;
    }

    public void ReadSave()
    {
        string s = ZPlayerPrefs.GetString(PlayerPrefsKey);
        string[] layers = s.Split('-');

        //Playing Time
        string[] array = layers[0].Split(':');
        if (!array[0].StartsWith("BT"))
        {
            processing = false;
            StartCoroutine(ShowError("Failed to parse game progress."));
            return;
        }

        double time = double.Parse(array[1]);
        GameManager.playingTime = TimeSpan.FromMilliseconds(time > 0.0 ? time : 0.0);

        array = layers[1].Split(':');
        int loop = 0;
        foreach (Level thisLevel in levels)
        {

            char[] progressValue = array[loop].ToCharArray();//make char array of specific objective

            if (progressValue[0] == '1')//is completed this level
                ZPlayerPrefs.SetInt(thisLevel.levelName + "blocks", 1);

            for (int i = 0; i < progressValue.Length - 1; i++)
            {
                if (progressValue[i + 1] == '1')
                    ZPlayerPrefs.SetInt(thisLevel.levelName + "objective" + (i), 1);
            }
            loop++;
        }

        array = layers[2].Split(':');
        loop = 0;
        foreach (string thisKey in keys)
        {
            if (array[loop] == "1")
                ZPlayerPrefs.SetInt(thisKey, 1);
            loop++;
        }

        processing = false;
        showLoadingSave.SetActive(false);
        UnityEngine.SceneManagement.SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    //============================GPG SAVE________________________________
    public void SaveToCloud()
    {
        if (Social.localUser.authenticated) 
        {
            saving = true;
            OpenSavedGame(PlayerPrefsKey);
        }
    }

    void OpenSavedGame(string filename)
    {   
        if(processing)
            return;

        processing = true;
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.OpenWithAutomaticConflictResolution(filename, 
            DataSource.ReadCacheOrNetwork, 
            ConflictResolutionStrategy.UseLongestPlaytime,
            OnSavedGameOpened
        );
    }
    void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            if(saving)//saving
            {
                if(savedImage == null)
                    GetScreenshot();

                byte[] imageBytes = savedImage != null ? savedImage.EncodeToPNG() : null;

                byte[] savedData = ToBytes();

                SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder()
                    .WithUpdatedDescription("Saved Game at " + DateTime.Now);
                if (imageBytes != null)
                {
                    builder = builder.WithUpdatedPngCoverImage(imageBytes);
                }
                SavedGameMetadataUpdate updatedMetadata = builder.Build();

                ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(game, updatedMetadata, savedData, OnSavedGameWritten);
            }
            else//loading
            {
                ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, OnSavedGameDataRead);
            }
        }
        else
        {
            StartCoroutine(ShowError("Error opening game: " + status));
            processing = false;
        }
    }
    void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            processing = false;
        }
        else
        {
            StartCoroutine(ShowError("Error saving game: " + status));
            processing = false;
        }
    }
    void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            string s = FromBytes(data);
            ZPlayerPrefs.SetString(PlayerPrefsKey, s);
            ReadSave();
        }
        else
        {
            StartCoroutine(ShowError("Error reading data: " + status));
            processing = false;
        }
    }

    public void ShowSelectUI()
    {
        uint maxNumToDisplay = 5;
        bool allowCreateNew = false; 
        bool allowDelete = true;
        processing = true;
        saving = false;

        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        savedGameClient.ShowSelectSavedGameUI("Restore game progress", 
            maxNumToDisplay, 
            allowCreateNew, 
            allowDelete, 
            OnSavedGameSelected
        );
    }
    void OnSavedGameSelected(SelectUIStatus status, ISavedGameMetadata game)
    {
        if (status == SelectUIStatus.SavedGameSelected)
        {
            showLoadingSave.SetActive(true);
            ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
            savedGameClient.OpenWithAutomaticConflictResolution(game.Filename,
                DataSource.ReadCacheOrNetwork,
                ConflictResolutionStrategy.UseLongestPlaytime,
                OnSavedGameOpened
            );      
        }
        else
        {
            processing = false;
        }

    }

    public void GetScreenshot()
    {
        savedImage = new Texture2D(Screen.width, Screen.height);
        savedImage.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
        savedImage.Apply();
    }

    public byte[] ToBytes()
    {
        return Encoding.Default.GetBytes(BuildSave());
    }

    public static string FromBytes(byte[] b)
    {
        return Encoding.Default.GetString(b);
    }

    void OnApplicationQuit()
    {
        SaveToCloud();
    }

    IEnumerator ShowError(string txt)
    {
        showLoadingSave.SetActive(true);
        loadingInfo.color = Color.red;
        loadingInfo.text = txt;
        yield return new WaitForSeconds(2f);
        showLoadingSave.SetActive(false);
    }
}
