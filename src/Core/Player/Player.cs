/*
 * Defines the role classes and a Player that wraps one RoleData and takes its occupation from it.
 */
using Assets.Scripts.Core.Data;

namespace Assets.Scripts.Core.Player
{
    /// <summary>
    /// 职业, numbered as RoleClassConfig.
    /// </summary>
    public enum Occupation
    {
        None,
        Warrior,
        Mage,
    }

    public class Player
    {
        public RoleData RoleData;

        public Occupation RoleOccupation
        {
            get { return RoleData.RoleOccupation; }
        }
    }
}
