/*
 * Captures every Unity log message through a threaded callback and appends errors and exceptions,
 * with a timestamp, to outLog.txt under persistentDataPath. When 是否开放Debug界面 is set, it also shows
 * each distinct message in a Text panel that opens on a touch with more than four fingers. State
 * lives in static lists and in the static _Instance set in Awake, so one instance is expected per
 * scene.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class DebugTool : MonoBehaviour
{
    private static DebugTool _Instance = null;
    public bool 是否开放Debug界面;
    public GameObject DebugFace;
    public Text debugText;
    public static int messageCount = 2000;

    public static List<string> messageList = new List<string>();
    public static List<string> logInfoList = new List<string>();  // 测试版信息自动存储在本地

    public static DebugTool Instance
    {
        get
        {
            return _Instance;
        }
    }

    private void Awake()
    {
        _Instance = this;
    }

    private static Application.LogCallback kv;

    private static readonly object logLock = new object();
    private static string pendingText = string.Empty;
    private static bool textChanged;

    // Use this for initialization
    void Start()
    {
        if (是否开放Debug界面)
        {
            lock (logLock)
            {
                pendingText = debugText.text;
            }
        }
        // The threaded event can call addlog from any thread, not only the main thread.
        Application.logMessageReceivedThreaded += addlog;

        outpath = Application.persistentDataPath + "/outLog.txt";
    }

    private void OnDestroy()
    {
        Application.logMessageReceivedThreaded -= addlog;
    }

    private void Update()
    {
        lock (logLock)
        {
            if (textChanged)
            {
                debugText.text = pendingText;
                textChanged = false;
            }
        }
        // Five or more simultaneous touches open the panel; Update never closes it.
        if (Input.touchCount > 4 && Instance.是否开放Debug界面)
        {
            if (!DebugFace.activeInHierarchy)
            {
                DebugFace.SetActive(true);
            }
        }
    }

    public static string str = string.Empty;

    /// <summary>
    /// Unitys the debug.
    /// </summary>
    /// <param name="condition">Condition.</param>
    /// <param name="trace">Trace.</param>
    /// <param name="type">Type.</param>
    public static void addlog(string condition, string trace, LogType type)
    {
        lock (logLock)
        {
            str = condition + " " + trace + "\n";
            if (type == LogType.Error || type == LogType.Exception)
            {
                // DateTime.Now's default string is joined to the message with no separator.
                logInfoList.Add(System.DateTime.Now + str);
                WriteToLog();
            }
            if (Instance.是否开放Debug界面 == false)
            {
                return;
            }
            if (messageList != null && messageList.Count > messageCount)
            {
                messageList.RemoveAt(0);
                pendingText = string.Concat(messageList);
                textChanged = true;
            }
            if (!messageList.Contains(str))
            {
                // A message already in messageList is skipped, so repeated log lines appear once.
                pendingText += str;
                messageList.Add(str);
                textChanged = true;
            }
        }
    }
    private static string outpath = string.Empty;
    public static void WriteToLog()
    {
        // Reopens the file in append mode for each entry and removes the entry only after it is
        // written, so an entry whose write throws stays queued.
        while (logInfoList.Count > 0)
        {
            using (StreamWriter sw = new StreamWriter(outpath, true, Encoding.UTF8))
            {
                sw.WriteLine(logInfoList[0]);
            }
            logInfoList.RemoveAt(0);
        }
    }

    public void CleanText()
    {
        // Also clears the duplicate filter, so messages shown earlier can appear again.
        lock (logLock)
        {
            messageList.Clear();
            pendingText = string.Empty;
            textChanged = false;
        }
        Instance.debugText.text = string.Empty;
    }
}
