// Stand-in for ootii's IMessage (messaging package): the message type MessageHandler takes.
namespace com.ootii.Messages
{
	public interface IMessage
	{
	}
}
