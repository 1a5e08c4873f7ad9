/// <summary>
/// Forwards an action name and a count, one by default, to the SessionM instance.
/// </summary>
public static class ActionsManager
{
    public static void LogAction(string actionName, int count = 1)
    {
        SessionM.GetInstance().LogAction(actionName, count);
    }        
}
