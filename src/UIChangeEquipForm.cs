/*
 * Lets the player pick equipment for one slot, with four bars per page. OnFormShow takes the slot
 * from an EquipmentIcon, keeps the inventory items that pass CanEquip, works out the page count
 * and fills the bars through RefreshItems. When the slot is filled, the first bar of page 1 shows
 * the equipped item and every list index shifts by one. ChangeEquip sends the change to the server
 * with touch locked, and its callback equips the item locally and closes the form only on success.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Core.Items;
using Assets.Scripts.Core.Player;
using Assets.Scripts.UI.Customs;
using Assets.Scripts.UI.Base;
using Assets.Scripts.General;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.UI.RedDotTip;
using Assets.Scripts.UI.Forms.Role;
using LitJson;

namespace Assets.Scripts.UI.PopUp
{
    /// <summary>
    /// 装备更换界面
    /// </summary>
    public class UIChangeEquipForm : BaseForm
    {
        [Space(5)]
        public Text PageText;
        public GameObject LeftPage;
        public GameObject RightPage;
        private int _pageNum;
        private int _currentPage;

        public EquipmentBar EquipmentBar;
        public Transform BarParenTransform;
        /// <summary>
        /// Four bars, the template plus three clones made in Init, which RefreshItems addresses as
        /// indexes 0 to 3.
        /// </summary>
        private List<EquipmentBar> _equipmentBars;
        private EquipmentSlot _equipmentSlot;
        private EquipmentIcon _slotIcon;
        private List<Equipment> _equipmentList;
        /// <summary>
        /// The item sent to the server, kept until the callback equips it.
        /// </summary>
        private Equipment _tempEquipment;

        public override void Init()
        {
            base.Init();
            _equipmentBars = new List<EquipmentBar>();
            _equipmentBars.Add(EquipmentBar);
            for (int i = 1; i < 4; i++)
            {
                _equipmentBars.Add(Instantiate(EquipmentBar, BarParenTransform));
            }
            _equipmentList = new List<Equipment>();
        }
        public override void OnFormShow(params object[] param)
        {
            base.OnFormShow(param);
            // Without params, the previous state is kept and nothing is refreshed.
            if (param == null || param.Length == 0) return;
            _slotIcon = param[0] as EquipmentIcon;
            if (_slotIcon != null)
            {
                _equipmentSlot = _slotIcon.Slot;
            }
            _currentPage = 1;
            _equipmentList.Clear();
            List<Equipment> list = InventoryManager.Instance.GetEquipments(_equipmentSlot.SlotOccupation, _equipmentSlot.GetEquipmentType());
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].CanEquip())
                {
                    _equipmentList.Add(list[i]);
                }
            }
            // Rounds the page count up, counting an equipped item as one extra entry. Example: 7
            // items with a filled slot give (7 + 4) / 4 = 2; 0 items with an empty slot give 0,
            // which hides the page controls.
            _pageNum = (_equipmentList.Count + (_equipmentSlot.HasEquipment() ? 4 : 3)) / 4;
            if (_pageNum > 1)
            {
                ActivePageGameObjects(true);
                // Offset 0 passes the guard in ChangePage and only sets the arrows and the page
                // text.
                ChangePage(0);
            }
            else
            {
                ActivePageGameObjects(false);
            }
            RefreshItems();
        }

        public override void OnFormHide()
        {
            base.OnFormHide();
            for (int i = 0; i < _equipmentBars.Count; i++)
            {
                _equipmentBars[i].RecycleItemIcon();
            }
        }

        public override void OnClick(GameObject button)
        {
            base.OnClick(button);
            switch (button.name)
            {
                case "Close":
                    {
                        CloseForm();
                    }
                    break;
                case "Left":
                    {
                        ChangePage(-1);
                    }
                    break;
                case "Right":
                    {
                        ChangePage(1);
                    }
                    break;
                case "Confirm":
                    {
                        CloseForm();
                    }
                    break;
            }
        }

        /// <summary>
        ///  翻页
        /// </summary>
        /// <param name="offset">偏移量</param>
        private void ChangePage(int offset)
        {
            // Left on page 1 or right on the last page does nothing.
            if (offset < 0 && _currentPage <= 1 || (offset > 0 && _currentPage >= _pageNum))
            {
                return;
            }
            _currentPage += offset;
            LeftPage.SetActive(_currentPage != 1);
            RightPage.SetActive(_currentPage != _pageNum);
            PageText.text = _currentPage + "/" + _pageNum;
            RefreshItems();
        }

        /// <summary>
        /// 刷新显示
        /// </summary>
        public void RefreshItems()
        {
            //当前页下标偏移量
            int firstIndex = (_currentPage - 1) * 4;
            int count = _equipmentList.Count;
            int itemIndex = 0;
            int startIndex = 0;
            //是否有装备
            if (_equipmentSlot.HasEquipment())
            {
                // The equipped item takes one place on page 1, so list indexes shift down by one.
                // Example: page 2 gives firstIndex 3, so bars 0 to 3 show items 3 to 6; page 1
                // gives -1 with startIndex 1, so bar i shows item i - 1.
                firstIndex--;
                if (_currentPage == 1)
                {
                    startIndex = 1;
                    _equipmentBars[0].gameObject.SetActive(true);
                    _equipmentBars[0].Init(_equipmentSlot.EquippedEquipment, true);
                }
            }
            for (int i = startIndex; i < 4; i++)
            {
                itemIndex = firstIndex + i;
                // Bars past the end of the list are hidden.
                if (itemIndex >= count)
                {
                    if (_equipmentBars[i].isActiveAndEnabled)
                    {
                        _equipmentBars[i].gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (!_equipmentBars[i].isActiveAndEnabled)
                    {
                        _equipmentBars[i].gameObject.SetActive(true);
                    }
                    // The last argument is true when the slot is empty, or when the slot judges
                    // the item better than the one it holds.
                    _equipmentBars[i].Init(_equipmentList[itemIndex], false, !_equipmentSlot.HasEquipment() || _equipmentSlot.IsBetterEquipmentInSlot(_equipmentList[itemIndex]));
                }
            }
        }

        private void ActivePageGameObjects(bool isActive)
        {
            // SetActive is only called when the state differs.
            if (LeftPage.activeSelf != isActive)
            {
                LeftPage.SetActive(isActive);
            }
            if (RightPage.activeSelf != isActive)
            {
                RightPage.SetActive(isActive);
            }
            if (PageText.gameObject.activeSelf != isActive)
            {
                PageText.gameObject.SetActive(isActive);
            }
        }

        public void ChangeEquip(Equipment equipment)
        {
            _tempEquipment = equipment;
            // Touch stays locked until ChangeEquipCallBack runs, which unlocks it for every code.
            DisableFormTouch();
            // Sends the database id of the role that owns the slot's occupation, the item's
            // database id and the slot type.
            ConnectServer.Instance.GetRoleEquip((int)PlayerController.Instance.GetPlayer(_equipmentSlot.SlotOccupation).RoleData.DataBaseId, equipment.DataBaseId, (int)_equipmentSlot.Type, ChangeEquipCallBack);
        }

        private void ChangeEquipCallBack(int code, JsonData jsonData)
        {
            EnableFormTouch();
            switch (code)
            {
                case 0:
                    {
                        // The local slot changes only after the server returns 0. The slot info
                        // form is closed too if it is showing, and the role and shop red dots are
                        // recomputed.
                        _equipmentSlot.Equip(_tempEquipment);
                        CloseForm();
                        if (MonoBehaviourSingleton<UIManager>.Instance.GetShowForm(UIFormId.UISlotInfoForm) != null)
                        {
                            CloseForm(UIFormId.UISlotInfoForm);
                        }
                        MonoBehaviourSingleton<RedTipControl>.Instance.RefreshLocalRedDot(RedDotType.RoleRed);
                        if (DataManager.Instance.PlayerShopData.HasBetterEquipment)
                        {
                            DataManager.Instance.PlayerShopData.RefreshEquipDot();
                        }
                        MonoBehaviourSingleton<RedTipControl>.Instance.RefreshLocalRedDot(RedDotType.ShopRed);
                    }
                    break;
                // These three codes send the player back to login with the network error text. 816
                // does the same with the invalid-session text, and any other code is only logged.
                case 814:
                case 800:
                case 843:
                    ErrorCode.ErrorRefreshLogin(GameConst.StringNetConnectErr);
                    break;
                case 816:
                    ErrorCode.ErrorRefreshLogin(ErrorCode.TIP_SESSION_INVALID);
                    break;
                default:
                    Debug.LogError("Error:" + code);
                    break;
            }
        }
    }
}
