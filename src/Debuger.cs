using UnityEngine;

/// <summary>
/// Logging through UnityEngine.Debug, only while EnableLog is set.
/// </summary>
public static class Debuger
{
	public static bool EnableLog;

	public static void Log(object message)
	{
		if (EnableLog)
			Debug.Log(message);
	}

	public static void LogWarning(object message)
	{
		if (EnableLog)
			Debug.LogWarning(message);
	}

	public static void LogError(object message)
	{
		if (EnableLog)
			Debug.LogError(message);
	}
}
