/*
 * Models one of a role's equipment slots: its occupation, its type, and the equipment it holds,
 * which is null when empty. Equip moves items between this slot and the shared bag in
 * InventoryManager.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;

namespace Assets.Scripts.Core.Items
{
    /// <summary>
    /// 角色装备槽
    /// </summary>
    public class EquipmentSlot
    {
        public Occupation SlotOccupation;
        public EquipmentType Type;
        public Equipment EquippedEquipment;

        public EquipmentType GetEquipmentType()
        {
            return Type;
        }

        public bool HasEquipment()
        {
            return EquippedEquipment != null;
        }

        public bool IsBetterEquipmentInSlot(Equipment equipment)
        {
            // Needs equipment in the slot, so callers check HasEquipment first, as
            // Equipment.IsBetterForRole does.
            return equipment.Score > EquippedEquipment.Score;
        }

        /// <summary>
        /// The item leaves the bag, and the item it replaces goes back to it.
        /// </summary>
        public void Equip(Equipment equipment)
        {
            List<Equipment> bag = InventoryManager.Instance.Equipments;
            // The new item leaves the bag before the replaced one is added back, so a full swap
            // leaves the bag the same size.
            bag.Remove(equipment);
            if (HasEquipment())
            {
                bag.Add(EquippedEquipment);
            }
            EquippedEquipment = equipment;
        }
    }
}
