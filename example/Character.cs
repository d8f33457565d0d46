public static class Character
{
	public static void Register() { }
	public static string Status() => "";
}
