using Assets.Scripts.Core.Data;
using Assets.Scripts.General;

namespace Assets.Scripts.UI.PopUp.Trump
{
    /// <summary>
    /// 共鸣 of the link page: grey while not all of its treasures are active.
    /// </summary>
    public class TrumpLinkItem : TrumpRow
    {
        public void Init(TrumpLinkConfig config, bool isGray, PlayerData playerData)
        {
            Show(config.Name, isGray ? "Grey" : "Active");
        }

        public void RecycleItems()
        {
            Recycle();
        }
    }
}
