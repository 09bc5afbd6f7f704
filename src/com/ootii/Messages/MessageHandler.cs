namespace com.ootii.Messages
{
	/// <summary>
	/// Describes the method prototype used by MessageDispatcher to messages
	/// </summary>
	/// <param name="rMessage">Message object containing data related to the event.</param>
	public delegate void MessageHandler(IMessage rMessage);
}
