/*
 * Defines a Prism event with a bool payload that subscribers receive when it is published.
 */
using Prism.Events;

namespace moustique
{
	/// <summary>
	/// マスターディテール購読解除イベント
	/// </summary>
	public class MasterDetailUnsubscribeEvent : PubSubEvent<bool>
	{
		public MasterDetailUnsubscribeEvent()
		{
		}
	}
}
