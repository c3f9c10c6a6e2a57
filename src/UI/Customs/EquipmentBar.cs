/*
 * Shows one row of the change-equipment list. It displays an equipment's name and score and the
 * equipped and better marks. Its change button appears only for items not equipped. Clicking it
 * asks UIChangeEquipForm, fetched through UIManager, to change to this bar's equipment.
 */
using Assets.Scripts.Core.Items;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;
using Assets.Scripts.UI.Base;
using Assets.Scripts.UI.PopUp;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Customs
{
    /// <summary>
    /// 装备条 of the change equipment list.
    /// </summary>
    public class EquipmentBar : MonoBehaviour
    {
        [SerializeField] private Text _info;
        [SerializeField] private GameObject _equipedMark;
        [SerializeField] private GameObject _betterMark;
        [SerializeField] private GameObject _icon;
        [SerializeField] private Button _changeButton;
        /// <summary>
        /// Set by Init. The button listener reads it at click time, so a reused bar acts on its
        /// latest equipment.
        /// </summary>
        private Equipment _equipment;

        private void Awake()
        {
            _changeButton.onClick.AddListener(() => ((UIChangeEquipForm)MonoBehaviourSingleton<UIManager>.Instance.GetForm(UIFormId.UIChangeEquipForm)).ChangeEquip(_equipment));
        }

        public void Init(Equipment equipment, bool isEquipped, bool isBetter = false)
        {
            _equipment = equipment;
            // For example, an item with Score 120 shows its name, two spaces, then 120.
            _info.text = equipment.Name + "  " + equipment.Score;
            _equipedMark.SetActive(isEquipped);
            _betterMark.SetActive(isBetter);
            // An equipped item has nothing to change to, so its button is hidden.
            _changeButton.gameObject.SetActive(!isEquipped);
            _icon.SetActive(true);
        }

        public void RecycleItemIcon()
        {
            // Only the icon is hidden; the next Init shows it again.
            _icon.SetActive(false);
        }
    }
}
