using Assets.Scripts.Core.Items;
using UnityEngine;

namespace Assets.Scripts.UI.Forms.Role
{
    /// <summary>
    /// 装备图标 of one equipment slot of a role.
    /// </summary>
    public class EquipmentIcon : MonoBehaviour
    {
        public EquipmentSlot Slot;
    }
}
