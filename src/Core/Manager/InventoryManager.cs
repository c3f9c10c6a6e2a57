/*
 * Stores the bag: equipment and consumable items shared through the singleton, with both lists
 * replaced at login.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Items;
using Assets.Scripts.Core.Player;
using Assets.Scripts.General;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// 背包
    /// </summary>
    public class InventoryManager : Singleton<InventoryManager>
    {
        public List<Equipment> Equipments = new List<Equipment>();
        public List<ConsumableItem> ConsumableItems = new List<ConsumableItem>();

        public List<Equipment> GetEquipments(Occupation occupation, EquipmentType type)
        {
            // Returns a new list of the bag's equipment for one occupation and one slot type.
            return Equipments.FindAll(equipment => equipment.Occupation == occupation && equipment.Type == type);
        }

        /// <summary>
        /// The held item, or one with amount 0.
        /// </summary>
        public ConsumableItem GetConsumableItem(int id)
        {
            // The zero-amount fallback is not added to the list, so changing its amount does not
            // change the bag.
            return ConsumableItems.Find(item => item.Id == id) ?? new ConsumableItem { Id = id };
        }
    }
}
