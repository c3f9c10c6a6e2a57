/*
 * Each subclass is one config table. It is read with LitJson from the TextAsset at
 * Resources/Config/<class name> on first use and kept in a static array. Get scans that array for
 * the first row with the id and returns null if none matches. GetValues gives the whole array.
 */
using System;
using LitJson;
using UnityEngine;

namespace Assets.Scripts.General
{
    /// <summary>
    /// 配置表, loaded once from Resources/Config/&lt;table name&gt;.json.
    /// </summary>
    public class ConfigTable<T> where T : ConfigTable<T>
    {
        /// <summary>
        /// Being static in a generic class, each table type keeps its own array.
        /// </summary>
        private static T[] _values;
        public int Id;

        public static T Get(int id)
        {
            return Array.Find(GetValues(), config => config.Id == id);
        }

        public static T[] GetValues()
        {
            if (_values == null)
            {
                // The table is loaded only once; later calls return the same array, so changes to
                // it persist.
                _values = JsonMapper.ToObject<T[]>(Resources.Load<TextAsset>("Config/" + typeof(T).Name).text);
            }
            return _values;
        }
    }

    public class ItemConfig : ConfigTable<ItemConfig>
    {
        public string Name;
    }

    public class RoleClassConfig : ConfigTable<RoleClassConfig>
    {
        public string Name;
    }

    public class TaskActiveConfig : ConfigTable<TaskActiveConfig>
    {
        /// <summary>
        /// Item id and amount pairs.
        /// </summary>
        public int[] Reward;
    }

    public class PeakArenaChestConfig : ConfigTable<PeakArenaChestConfig>
    {
        /// <summary>
        /// Item id and amount pairs.
        /// </summary>
        public int[] ItemList;
    }

    public class TrumpConfig : ConfigTable<TrumpConfig>
    {
        /// <summary>
        /// The occupation of the roles that have it.
        /// </summary>
        public int Class;
        public string Name;
        /// <summary>
        /// Identifies the consumable item whose held amount decides whether the treasure can be
        /// activated, strengthened or starred.
        /// </summary>
        public int Item;
        /// <summary>
        /// Sets the player level needed to activate the treasure.
        /// </summary>
        public int Level;
        public int Attack;
        public int Defense;
        public int Hp;
    }

    public class TrumpLinkConfig : ConfigTable<TrumpLinkConfig>
    {
        public int Class;
        public string Name;
        /// <summary>
        /// Lists treasure ids that must all be active for the link to count as active.
        /// </summary>
        public int[] Trumps;
        public int Attack;
        public int Defense;
        public int Hp;
    }
}
