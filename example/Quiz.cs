public static class Quiz
{
	public static void Register() { }
	public static string Status() => "";
}
