/// <summary>
/// Game event carrying a MailItem, assigned only in the constructor.
/// </summary>
public class MailEvent : GameEvent
{
    public MailEvent(MailItem mail)
    {
        Mail = mail;
    }
    public MailItem Mail { get; private set; }
}
