using Prism.Events;


namespace moustique
{
    /// <summary>
    /// 共通コントローラ内どの画面からでもポップアップ消去で仕様 
    /// </summary>
    public class TestResultInputComplete : PubSubEvent<string>
    {
    }
}
