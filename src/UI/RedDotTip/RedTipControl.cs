/*
 * Works out a dot's state when asked and stores it in RedDots, where a key appears only after its
 * first refresh.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Assets.Scripts.General;

namespace Assets.Scripts.UI.RedDotTip
{
    public enum RedDotType
    {
        RoleRed,
        ShopRed,
    }

    /// <summary>
    /// 红点: works out whether each dot shows and keeps it for the screens that show dots.
    /// </summary>
    public class RedTipControl : MonoBehaviourSingleton<RedTipControl>
    {
        public readonly Dictionary<RedDotType, bool> RedDots = new Dictionary<RedDotType, bool>();

        public void RefreshLocalRedDot(RedDotType type)
        {
            // The shop dot copies HasBetterEquipment, so RefreshEquipDot must run first; every
            // other type shows when a bag item beats its role's slot or a role can activate or
            // strengthen a treasure.
            RedDots[type] = type == RedDotType.ShopRed
                ? DataManager.Instance.PlayerShopData.HasBetterEquipment
                : InventoryManager.Instance.Equipments.Any(equipment => equipment.IsBetterForRole())
                    || PlayerController.Instance.Players.Any(player => player.RoleData.HasNewOrCanIntensityTreasure());
        }
    }
}
