/*
 * Replaces UnityEngine.Debug with a static class of the same name in the global namespace, whose
 * methods do nothing and whose isDebugBuild is false. Global-namespace code resolves Debug to this
 * class first, so its log and drawing calls are discarded.
 */
using System;
using UnityEngine;
using System.Diagnostics;

/// <summary>
/// Debugger.
/// </summary>
public static class Debug
{
    public static void Break () {}
    public static void Log (object message) {}
    public static void Log (object message, UnityEngine.Object context) {}
    public static void LogWarning (object message) {}
    public static void LogWarning (object message, UnityEngine.Object context) {}
    public static void LogError (object message) {}
    public static void LogError (object message, UnityEngine.Object context) {}
    public static bool isDebugBuild { get { return false; } }
    public static void DrawLine(Vector3 start, Vector3 end, Color color) {}
    public static void LogException( System.Exception exception, UnityEngine.Object context ) {}
    public static void LogException( System.Exception exception ) {}
}
