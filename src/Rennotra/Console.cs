using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Rennotra
{
/// <summary>
/// The in-game console. While it is open (isEnabled) the boat ignores touches. Each line submitted
/// goes to every command; the line and the command's reply are added to the history as
/// ConsoleLogEntry rows and printed with Debug.Log.
/// </summary>
public class Console : MonoBehaviour
{
    public static Console instance;
    public static bool isEnabled = false;

    // Rich-text words and tags for the replies.
    public static string wordEnabled = "<color=#66FF66>enabled</color>";
    public static string wordDisabled = "<color=#FF6666>disabled</color>";
    public static string colorVariable = "<color=#FFCC00>";
    public static string endFormat = "</color>";

    public ConsoleLogEntry logEntryTemplate;
    public RectTransform logHolder;
    public Text fpsText;

    // The reply of the command that took the line; "null" means no reply.
    internal string tempConsoleOutput = string.Empty;
    internal bool fpsVisible = false;

    List<ConsoleLogEntry> history = new List<ConsoleLogEntry>();

    ConsoleCommand[] commands = new ConsoleCommand[] {
        new ConsoleCommand_Cls(),
        new ConsoleCommand_Exit(),
        new ConsoleCommand_Fps(),
        new ConsoleCommand_ListMaps(),
        new ConsoleCommand_MaxFps(),
        new ConsoleCommand_ResetMap(),
        new ConsoleCommand_SwitchMap(),
        new ConsoleCommand_TimeScale(),
        new ConsoleCommand_Title()
    };

    void Awake()
    {
        instance = this;
        logEntryTemplate.gameObject.SetActive(false);
        fpsText.gameObject.SetActive(false);
    }

    void Start()
    {
        DrawStartupASCIIArt();
    }

    void Update()
    {
        if(fpsVisible)
            fpsText.text = Mathf.RoundToInt(1f / Time.unscaledDeltaTime) + " FPS";
    }

    /// <summary>
    /// A line no command takes keeps the "unknown" reply. The reply is read through instance: the
    /// commands write there, and a command that loads a scene may have made a new console.
    /// </summary>
    public void Submit(string line)
    {
        Log("> " + line);
        tempConsoleOutput = "Unknown command: " + colorVariable + line + endFormat;
        foreach(ConsoleCommand command in commands)
            command.Execute(line);
        if(instance.tempConsoleOutput != "null")
            Log(instance.tempConsoleOutput);
    }

    public static void Log(string text)
    {
        Debug.Log(text);
        ConsoleLogEntry entry = Instantiate(instance.logEntryTemplate, instance.logHolder);
        entry.textField.text = text;
        entry.index = instance.history.Count;
        entry.gameObject.SetActive(true);
        entry.StartCoroutine(entry.FlashSequence());
        instance.history.Add(entry);
    }

    public void ClearConsoleHistory()
    {
        foreach(ConsoleLogEntry entry in history)
            Destroy(entry.gameObject);
        history.Clear();
    }

    public void DisplayFPS()
    {
        fpsVisible = true;
        fpsText.gameObject.SetActive(true);
    }

    public void HideFPS()
    {
        fpsVisible = false;
        fpsText.gameObject.SetActive(false);
    }

    public void DrawStartupASCIIArt()
    {
        Log("+------------------------------+");
        Log("|   R E N N O T R A            |");
        Log("|   console - type a command   |");
        Log("+------------------------------+");
    }
}
}
