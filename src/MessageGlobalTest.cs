/// <summary>
/// A test message a move's animation event can send with a string, to check that listeners hear
/// it.
/// </summary>
public class MessageGlobalTest : Message {
	public string data;

	public MessageGlobalTest(string data) {
		this.data = data;
		Send();
	}
}
