/// <summary>
/// Seeds the random numbers once at start.
/// </summary>
public static class RandomManager
{
	static System.Random random;

	public static void Init()
	{
		random = new System.Random(System.Environment.TickCount);
	}
}
