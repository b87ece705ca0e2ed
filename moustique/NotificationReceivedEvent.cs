/*
 * Defines a Prism event with a bool payload, published when a push notification arrives.
 */
using Prism.Events;

namespace moustique
{
	/// <summary>
	/// プッシュ通知受信イベント
	/// </summary>
	public class NotificationReceivedEvent : PubSubEvent<bool>
	{
		public NotificationReceivedEvent ()
		{
		}
	}
}
