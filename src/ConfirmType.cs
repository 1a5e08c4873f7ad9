/// <summary>
/// What PopupExit asks to confirm; the name completes the message key, e.g. exitMessageReplay.
/// </summary>
public enum ConfirmType
{
    Cloce,
    Replay,
    Exit,
    Vk,
    Fb
}
