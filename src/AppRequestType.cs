/// <summary>
/// The kind of request sent to a friend through the social network (SendAppRequest); no caller
/// sends one yet.
/// </summary>
public enum AppRequestType
{
}
