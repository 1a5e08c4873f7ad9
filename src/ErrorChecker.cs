public static class ErrorChecker
{
   	/// <summary>
   	/// JSON holding "error" as a key (the server's {"error":...}), or as a whole value, counts as
   	/// an error; the word inside a longer text does not.
   	/// </summary>
   	public static bool IsError(string json)
	{
		return json.Contains("\"error\"");
	}
}
