public static class ErrorChecker
{
   	/// <summary>
   	/// Any JSON containing the text "error", including inside a value, counts as an error.
   	/// </summary>
   	public static bool IsError(string json)
	{
		return json.Contains("error");
	}
}
