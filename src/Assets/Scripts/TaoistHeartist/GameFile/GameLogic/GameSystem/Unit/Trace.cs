/*
 * Logs a message tagged with its caller's file and line to the Unity console, appending it to
 * Trace.log under the persistent data path only if that file already exists.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class Trace 
{

    private static int GetLineNum()
    {
        // Skipping two frames passes over this helper and Log, so frame 0 is Log's caller.
        StackTrace st = new StackTrace(2, true);
        StackFrame sf = st.GetFrame(0);
        return sf.GetFileLineNumber();
    }

    private static string GetFileName()
    {
        StackTrace st = new StackTrace(2, true);
        StackFrame sf = st.GetFrame(0);
        return sf.GetFileName();
    }

    public static void Log(System.Object obj)
    {
        string file = GetFileName();
        int lineNum = GetLineNum();

        string strTraceFile = string.Empty;
        string strLog = string.Empty;

        strTraceFile = Application.persistentDataPath + "/Trace.log";
        strLog = "[" + file + ":" + lineNum + "] " + obj;

        if (File.Exists(strTraceFile))
        {
            File.AppendAllText(strTraceFile, strLog + "\r\n", Encoding.UTF8);
        }

        Debug.Log(strLog);
    }

}
