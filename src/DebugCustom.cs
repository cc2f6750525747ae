/*
 * Logging wrappers. The four methods marked Conditional are dropped at build time unless the
 * DEBUG_ENABLE symbol is defined, so their arguments are not evaluated in such builds.
 */
using UnityEngine;
public class DebugCustom {
    [System.Diagnostics.Conditional("DEBUG_ENABLE")]
    public static void Log(object content) {
    }

    [System.Diagnostics.Conditional("DEBUG_ENABLE")]
    public static void LogError(object content) {
    }

    [System.Diagnostics.Conditional("DEBUG_ENABLE")]
    public static void LogWarning(object content) {
    }
    [System.Diagnostics.Conditional("DEBUG_ENABLE")]
    public static void LogException(System.Exception e) {
    }
    //Log From Editor
    public static void LogEditor(object content) {
    }

    /// <summary>
    /// Two-value overload of LogEditor; like the other editor methods it has no Conditional
    /// attribute, so calls to it are always kept.
    /// </summary>
    public static void LogEditor(object content, object content1) {
    }

    public static void LogErrorEditor(object content) {
    }
}
