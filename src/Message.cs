/// <summary>
/// Base of the game's messages. Each subclass fills its fields and calls Send from its constructor.
/// </summary>
public class Message
{
	protected void Send()
	{
		Messenger.use.Send(this);
	}
}
