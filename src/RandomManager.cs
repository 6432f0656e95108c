/// <summary>
/// Called once at start; nothing in the project draws random numbers.
/// </summary>
public static class RandomManager
{
	public static void Init()
	{
	}
}
