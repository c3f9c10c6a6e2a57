using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core.Items;

namespace Assets.Scripts.Core.Data
{
    public class PlayerData
    {
        public int PlayerLevel;
    }

    public class PlayerShopData
    {
        public List<Equipment> ShopEquipments;
        public bool HasBetterEquipment;

        /// <summary>
        /// Some shop item that its role can equip is better than what that role's slot holds.
        /// </summary>
        public void RefreshEquipDot()
        {
            HasBetterEquipment = ShopEquipments.Any(equipment => equipment.IsBetterForRole());
        }
    }
}
