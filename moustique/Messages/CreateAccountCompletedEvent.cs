using Prism.Events;

namespace moustique.Messages
{
	/// <summary>
	/// 会社管理でアカウントを作成した時に発生
	/// ※  受信画面 ： LoginPage
	/// </summary>
	public class CreateAccountCompletedEvent : PubSubEvent<string>
	{
	}
}
