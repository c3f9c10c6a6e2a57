using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core.Items;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Assets.Scripts.General;
using LitJson;

namespace Assets.Scripts.Core.Data
{
    /// <summary>
    /// 角色数据: its equipment slots and treasures, from the login data and the config tables.
    /// </summary>
    public class RoleData
    {
        public long DataBaseId;
        public Occupation RoleOccupation;
        /// <summary>
        /// Indexed by EquipmentType.
        /// </summary>
        public EquipmentSlot[] EquipmentSlots;
        public List<int> ActiveTreasureKeys = new List<int>();
        public Dictionary<int, int> ActiveTreasureLevel = new Dictionary<int, int>();
        public Dictionary<int, int> ActiveTreasureStar = new Dictionary<int, int>();

        public RoleData(JsonData data)
        {
            DataBaseId = (long)data["DataBaseId"];
            RoleOccupation = (Occupation)(int)data["RoleOccupation"];
            List<Equipment> equips = JsonMapper.ToObject<List<Equipment>>(data["Equips"].ToJson());
            EquipmentSlots = Enum.GetValues<EquipmentType>().Select(type => new EquipmentSlot
            {
                SlotOccupation = RoleOccupation,
                Type = type,
                EquippedEquipment = equips.Find(equipment => equipment.Type == type),
            }).ToArray();
            foreach (JsonData treasure in data["Treasures"])
            {
                int id = (int)treasure["Id"];
                ActiveTreasureKeys.Add(id);
                ActiveTreasureLevel[id] = (int)treasure["Level"];
                ActiveTreasureStar[id] = (int)treasure["Star"];
            }
        }

        public List<int> AllTreasureKeys
        {
            get { return TrumpConfig.GetValues().Where(config => config.Class == (int)RoleOccupation).Select(config => config.Id).ToList(); }
        }

        /// <summary>
        /// The role's links whose treasures are all active.
        /// </summary>
        public List<int> ActiveResonanceKeys
        {
            get { return Links(true).Select(link => link.Id).ToList(); }
        }

        /// <summary>
        /// The role's other links.
        /// </summary>
        public List<int> ResonanceKeys
        {
            get { return Links(false).Select(link => link.Id).ToList(); }
        }

        /// <summary>
        /// All active treasures and active links together.
        /// </summary>
        public TreasureAttribute SuperTreasureAttribute
        {
            get
            {
                List<TreasureAttribute> parts = ActiveTreasureKeys.Select(GetActiveTreasureAttribute)
                    .Concat(Links(true).Select(link => new TreasureAttribute(link.Attack, link.Defense, link.Hp))).ToList();
                return new TreasureAttribute(parts.Sum(part => part.Attack), parts.Sum(part => part.Defense), parts.Sum(part => part.Hp));
            }
        }

        public int GetActiveTreasureAmount()
        {
            return ActiveTreasureKeys.Count;
        }

        /// <summary>
        /// A treasure's skill counts from one star.
        /// </summary>
        public int GetActiveTreasureSkillAmount()
        {
            return ActiveTreasureKeys.Count(id => ActiveTreasureStar[id] >= 1);
        }

        public int GetActiveTreasureResonanceAmount()
        {
            return ActiveResonanceKeys.Count;
        }

        /// <summary>
        /// The table's attribute times (level + star).
        /// </summary>
        public TreasureAttribute GetActiveTreasureAttribute(int id)
        {
            TrumpConfig config = TrumpConfig.Get(id);
            int times = ActiveTreasureLevel[id] + ActiveTreasureStar[id];
            return new TreasureAttribute(config.Attack * times, config.Defense * times, config.Hp * times);
        }

        /// <summary>
        /// Not active, the player's level reaches the treasure's, and one of its item is held.
        /// </summary>
        public bool CanActiveTreasure(int id)
        {
            return !ActiveTreasureKeys.Contains(id) && TrumpConfig.Get(id).Level <= DataManager.Instance.PlayerData.PlayerLevel && HeldItems(id) >= 1;
        }

        /// <summary>
        /// Active, and as many of its item are held as its level.
        /// </summary>
        public bool CanIntensityTreasure(int id)
        {
            return ActiveTreasureKeys.Contains(id) && HeldItems(id) >= ActiveTreasureLevel[id];
        }

        /// <summary>
        /// Active, below 5 stars, and 10 x (star + 1) of its item are held.
        /// </summary>
        public bool CanUpgradeStarTreasure(int id)
        {
            return ActiveTreasureKeys.Contains(id) && ActiveTreasureStar[id] < 5 && HeldItems(id) >= 10 * (ActiveTreasureStar[id] + 1);
        }

        public bool HasNewOrCanIntensityTreasure()
        {
            return AllTreasureKeys.Any(id => CanActiveTreasure(id) || CanIntensityTreasure(id));
        }

        private int HeldItems(int treasureId)
        {
            return InventoryManager.Instance.GetConsumableItem(TrumpConfig.Get(treasureId).Item).CurrentAmount;
        }

        private IEnumerable<TrumpLinkConfig> Links(bool active)
        {
            return TrumpLinkConfig.GetValues().Where(link => link.Class == (int)RoleOccupation
                && link.Trumps.All(ActiveTreasureKeys.Contains) == active);
        }
    }
}
