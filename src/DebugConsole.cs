/*
 * A debug screen drawn with immediate-mode GUI. A row of buttons, scaled from a 768-pixel-wide
 * layout, triggers database dumps, progress and money cheats, and language and colour-policy
 * switching, or loads the GUI scene, while a full-screen text area shows _logText. Start fills
 * _logText from the tail of the error log file, and the DB log, Errors and Social buttons
 * overwrite it. Two text fields feed _levelToUnlock and _starsCount, which the Unlock To button
 * reads on a later pass.
 */
using UnityEngine;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Assets.Scripts.Utils;
using Assets.Scripts.UI.Windows;

public class DebugConsole : MonoBehaviour
{
    private string _logText = string.Empty;
    /// <summary>
    /// The label switches after the first press, marking that each later press also wipes
    /// PlayerPrefs.
    /// </summary>
    private string _dbButText = "Clear DB L";

    void Start()
    {
        ReadLogFromFile();
    }

    private float _scrollValue;
    /// <summary>
    /// Stays false until the DB button is pressed once, and decides which kind of reinit the next
    /// press does.
    /// </summary>
    private bool _lowDbCleared;
    private int _levelToUnlock;
    private int _starsCount = 3;
    void Update()
    {
    }

    /// <summary>
    /// Shows at most the last 10240 bytes of the error log. For a 30000-byte file it seeks to 10240
    /// bytes before the end and reads from there; a missing file leaves _logText unchanged.
    /// </summary>
    private void ReadLogFromFile()
    {
        if (!File.Exists(DebugUtils.ErrorsLogFilePath))
            return;

        FileStream file = new FileStream(DebugUtils.ErrorsLogFilePath, FileMode.Open);

        int logSize = (int)new FileInfo(DebugUtils.ErrorsLogFilePath).Length;
        int maxSize = Mathf.Min(logSize, 10240);
        byte[] buffer = new byte[maxSize];

        if (logSize > maxSize)
            file.Seek(-maxSize, SeekOrigin.End);

        // Read may return fewer bytes than requested, so only readLength bytes are decoded.
        int readLength = file.Read(buffer, 0, maxSize);
        _logText = Encoding.UTF8.GetString(buffer, 0, readLength);
        file.Close();
    }
        
    /// <summary>
    /// Replaces _logText with a dump of each listed table in the Candy.sqdb database, then closes
    /// its connections.
    /// </summary>
    private void ReadDBData()
    {
        _logText = string.Empty;
        var dbController = GameDbController.Instance;
        var db = new DbAccess();

        db.OpenDB("Candy.sqdb");
        AddTableToLog(db, "Player");
        AddTableToLog(db, "Inventory");
        AddTableToLog(db, "AppFlags");
        AddTableToLog(db, "StringQueue");
        AddTableToLog(db, "Money");
        AddTableToLog(db, "Inaps");
        AddTableToLog(db, "Levels");
        AddTableToLog(db, "FriendsInfo");
        AddTableToLog(db, "FriendsProgress");
        db.CloseSqlConnections();

        _logText += "\n\n\n\n\n\n\n\n\n\n\n";
    }

    /// <summary>
    /// Appends a header line, then the column names separated by spaces, then one line per row with
    /// values separated by tabs; the reader is closed afterwards.
    /// </summary>
    private void AddTableToLog(DbAccess db, string table)
    {
        _logText += "Start table trace: " + table + "\n";

        var reader = db.ReadFullTable(table);
        var schema = reader.GetSchemaTable();
        foreach (DataRow row in schema.Rows)
        {
            _logText += row["ColumnName"].ToString() + " ";
        }
        
        _logText += "\n";
        while (reader.Read())
        {
            for (int i = 0; i < reader.FieldCount; i++)
            {
                _logText += reader.GetValue(i) + "\t";
            }
            _logText += "\n";
        }

        reader.Close();
        _logText += "\n";
    }

    private string GetCurrentPolicyName()
    {
        // A null MasterPolicy means no override and is shown as Factory Settings.
        return ColorGenerationPolicyFactory.MasterPolicy == null ? "Factory Settings" : ColorGenerationPolicyFactory.MasterPolicy.Name;
    }

    void OnGUI()
    {
        // Scales the button layout by Screen.width / 768 on both axes, so on a 1536-pixel-wide
        // screen every rect is drawn twice as large.
        GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(Screen.width / 768f, Screen.width / 768f, 1));

        if (GUI.Button(new Rect(10, 10, 100, 70), "Back"))
            Application.LoadLevel("GUI");

        if (GUI.Button(new Rect(110, 10, 100, 70), "DB log"))
            ReadDBData();

        if (GUI.Button(new Rect(210, 10, 100, 70), "Errors"))
            ReadLogFromFile();

        if (GUI.Button(new Rect(310, 10, 100, 70), "Clear cashe"))
            Caching.CleanCache();

        if (GUI.Button(new Rect(410, 10, 100, 70), _dbButText))
        {
            // The first press calls ReinitDB(true); every later press calls ReinitDB(false) and
            // also deletes all PlayerPrefs.
            GameDbController.Instance.ReinitDB(!_lowDbCleared);
            if (_lowDbCleared)
                PlayerPrefs.DeleteAll();
            _lowDbCleared = true;
            _dbButText = "Clear DB R";
        }

        if (GUI.Button(new Rect(510, 10, 100, 70), "All Levels"))
        {
            for (int i = 1; i <= GameMapMetaManager.Instance.LastLevel; i++)
            {
                // Records every level from 1 to LastLevel as passed with 3 stars and a random
                // score from 100 to 49999, since Range's upper bound is exclusive for ints.
                GameDbController.Instance.UpdateLevelInfo(new LevelInfo(i, UnityEngine.Random.Range(100, 50000), 3, true, false, 0), false);
            }
        }

        if (GUI.Button(new Rect(610, 10, 100, 70), "Add Money"))
        {
            GameDbController.Instance.UpdateMoney(10000, -1);
        }

        if (GUI.Button(new Rect(10, 100, 100, 70), "Boosters"))
        {
            MoneyService.BuyItem("booster4", 3);
            MoneyService.BuyItem("booster7", 2);
            MoneyService.BuyItem("booster3", 1);
            MoneyService.BuyItem("bonus1", 2);
            MoneyService.BuyItem("bonus2", 4);
        }

        if (GUI.Button(new Rect(110, 100, 100, 70), "Lang"))
        {
            Translator.Language = Translator.IsRussian ? SystemLanguage.English : SystemLanguage.Russian;
            EventsBus.Publish(new LanguageChangeEvent());
        }

        if (GUI.Button(new Rect(210, 100, 100, 70), "Social"))
        {
            _logText = "Social user id = " + SocialNetwork.Get.UserId + "\n";
            _logText += "Social token = " + SocialNetwork.Get.AccessToken + "\n";
        }

        if (GUI.Button(new Rect(310, 100, 100, 70), "Console"))
        {
            var go = GameObject.Find("LogGameObject");
            if (go == null)
            {
                LogConsole.Initialize();
            }
            else
            {
                Destroy(go);
            }
        }

        // Each press moves the override from null to VeryHard, then on to whatever the switch maps
        // from the current Name, and back to null after Easy; a Name matching no case leaves the
        // policy unchanged.
        if (GUI.Button(new Rect(410, 100, 120, 70), GetCurrentPolicyName()))
        {
            if (ColorGenerationPolicyFactory.MasterPolicy == null)
            { 
                ColorGenerationPolicyFactory.MasterPolicy = new VeryHardColorGenerationPolicy();
                return;
            }

            switch (ColorGenerationPolicyFactory.MasterPolicy.Name)
            {
                case "VeryHard":
                    ColorGenerationPolicyFactory.MasterPolicy = new DefaultColorGenerationPolicy();
                    break;

                case "Hard":
                    ColorGenerationPolicyFactory.MasterPolicy = new NeytralColorGenerationPolicy();
                    break;

                case "Neutral":
                    ColorGenerationPolicyFactory.MasterPolicy = new EasyColorGenerationPolicy();
                    break;

                case "Easy":
                    ColorGenerationPolicyFactory.MasterPolicy = null;
                    break;
            }
        }

        if (GUI.Button(new Rect(530, 100, 120, 70), "Unlock To"))
        {
            // Progress is cleared first, then levels 1 to _levelToUnlock are recorded with
            // _starsCount stars; with 0 in the field only the clear happens.
            GameDbController.Instance.ClearProgress();
            for (int i = 1; i <= _levelToUnlock; i++)
            {
                if (i <= _levelToUnlock)
                    GameDbController.Instance.UpdateLevelInfo(
                              new LevelInfo(i, UnityEngine.Random.Range(100, 50000), _starsCount, true, false, 0), false);
            }
        }

        // The fields are parsed on every GUI pass; an empty or non-numeric entry reads as 0.
        int.TryParse(GUI.TextField(new Rect(650, 100, 30, 70), _levelToUnlock.ToString()), out _levelToUnlock);
        int.TryParse(GUI.TextField(new Rect(680, 100, 30, 70), _starsCount.ToString()), out _starsCount);

        // Restores the unscaled matrix so the log area is sized in real screen pixels: 90% of the
        // width and 80% of the height.
        GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(1, 1, 1));
        GUI.TextArea(new Rect(Screen.width * 0.05f, Screen.height * 0.15f, Screen.width * 0.9f, Screen.height * 0.8f), _logText);
    }
}
