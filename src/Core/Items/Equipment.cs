using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;

namespace Assets.Scripts.Core.Items
{
    /// <summary>
    /// Also the index of a role's equipment slot.
    /// </summary>
    public enum EquipmentType
    {
        Weapon,
        Armor,
    }

    public class Equipment
    {
        public long DataBaseId;
        public string Name;
        public EquipmentType Type;
        public Occupation Occupation;
        public int Level;
        public int Score;

        public bool CanEquip()
        {
            return DataManager.Instance.PlayerData.PlayerLevel >= Level;
        }

        /// <summary>
        /// Its role can equip it, and it beats what that role's slot holds.
        /// </summary>
        public bool IsBetterForRole()
        {
            var player = PlayerController.Instance.GetPlayer(Occupation);
            if (player == null || !CanEquip())
            {
                return false;
            }
            EquipmentSlot slot = player.RoleData.EquipmentSlots[(int)Type];
            return !slot.HasEquipment() || slot.IsBetterEquipmentInSlot(this);
        }
    }
}
