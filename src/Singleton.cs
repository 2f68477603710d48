/// <summary>
/// The live instance of T: each T sets it in its Awake, so the latest one wins.
/// </summary>
public static class Singleton<T> where T : class
{
	public static T Instance;
}
