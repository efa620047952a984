using UnityEngine;
/// <summary>
/// 開発用のデバッグログ
/// </summary>
internal static class PN_Debug
{
    /// <summary>
    /// ログが可能な状態か Debug.isDebugBuild と同一結果
    /// </summary>
    /// <returns></returns>
    public static bool LogEnable()
    {
        // Every method here does nothing outside development builds.
        return Debug.isDebugBuild;
    }

    /// <summary>
    /// ログ
    /// </summary>
    /// <param name="obj"></param>
    public static void Log(object obj)
    {
        if (LogEnable())
        {
            Debug.Log(obj);
        }
    }
    /// <summary>
    /// 強制停止
    /// </summary>
    public static void Break()
    {
        if (LogEnable())
        {
            Debug.Break();
        }
    }
    /// <summary>
    /// 警告だが、LogError で設定されているエラー用アイコンが出る
    /// </summary>
    /// <param name="obj"></param>
    public static void LogWarning(object obj)
    {
        // Writes through Debug.LogError, so warnings show with the error icon.
        if (LogEnable())
        {
            Debug.LogError(obj);
        }
    }
    /// <summary>
    /// エラーのアイコンが出る
    /// </summary>
    /// <param name="obj"></param>
    public static void LogError(object obj)
    {
        if (LogEnable())
        {
            Debug.LogError(obj);
        }
    }
}
