/*
 * Shared checks on raw server responses: a quick error test, and extraction of the error field for
 * messages.
 */
using System;
using UnityEngine;

public static class RequestHelper
{
    public static bool IsErrorResponse(string response)
    {
        // Any response containing the text "error", even inside normal data, or not starting with
        // "{", is treated as an error.
        return string.IsNullOrEmpty(response) || response.Contains("error") || !response.StartsWith("{");
    }

    public static string GetResponseErrorCode(string response)
    {
        var errorCode = "undefined";
        try
        {
            if (!string.IsNullOrEmpty(response) && response.StartsWith("{") && response.Contains("error"))
            {
                errorCode = string.Empty + JsonUtils.ForceGetHashtable(JSON.JsonDecode(response))["error"];
            }
        }
        catch (Exception) { }

        return errorCode;
    }
}
