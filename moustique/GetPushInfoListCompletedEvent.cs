/*
 * Defines a Prism event with a bool payload, announcing that the new-information list has been
 * fetched.
 */
using Prism.Events;

namespace moustique
{
	/// <summary>
	/// 新着情報取得完了イベント
	/// </summary>
	public class GetPushInfoListCompletedEvent : PubSubEvent<bool>
	{
		public GetPushInfoListCompletedEvent ()
		{
		}
	}
}
