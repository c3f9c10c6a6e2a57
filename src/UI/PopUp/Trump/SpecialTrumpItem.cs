using Assets.Scripts.Core.Data;
using Assets.Scripts.General;

namespace Assets.Scripts.UI.PopUp.Trump
{
    /// <summary>
    /// The invincible or the revive treasure of the summary page.
    /// </summary>
    public class SpecialTrumpItem : TrumpRow
    {
        public void Init(int treasureKey, RoleData roleData)
        {
            Show(TrumpConfig.Get(treasureKey).Name, roleData.ActiveTreasureKeys.Contains(treasureKey) ? "Lv." + roleData.ActiveTreasureLevel[treasureKey] : "Not active");
        }
    }
}
