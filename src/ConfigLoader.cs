using LitJson;

/// <summary>
/// Reads a T or an array of T from JSON text. Text that is not one (an error code, "null", an empty
/// or HTML page) throws, and the callers' catch blocks take it as an error reply.
/// </summary>
public static class ConfigLoader<T>
{
	public static T Load(string txt)
	{
		T ret = JsonMapper.ToObject<T>(txt);
		if (ret == null)
			throw new JsonException("No " + typeof(T).Name + " in: " + txt);
		return ret;
	}

	public static T[] LoadArray(string txt)
	{
		T[] ret = JsonMapper.ToObject<T[]>(txt);
		if (ret == null)
			throw new JsonException("No " + typeof(T).Name + "[] in: " + txt);
		return ret;
	}
}
