/*
 * Shows one role's treasure data in three tabbed panels (summary, list, link), with the role
 * picked in a separate role-select bar form that this form opens and drives. The bar's
 * OnSelectRoleChange event calls OnHeadToggleChange, which clears the per-panel built flags,
 * builds whichever panel is visible, refreshes the red dots and rebuilds the list. A panel is
 * built only while its toggle is on and its flag is false, so switching back to a tab reuses it
 * until the role changes. Item views are pooled: Init seeds each pool with the scene template, the
 * builders clone or hide views to match the data, and OnFormHide recycles them and removes the
 * event handler.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Core.Player;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;
using Assets.Scripts.UI.Customs.RoleBar;
using RoleSelectBar = Assets.Scripts.UI.Customs.RoleBar.RoleSelectBar;
using System.Linq;
using Assets.Scripts.UI.Base;
using Assets.Scripts.UI.Forms;

namespace Assets.Scripts.UI.PopUp.Trump
{
    public class UITrumpForm : BaseForm
    {
        [SerializeField] private Toggle summaryToggle;
        [SerializeField] private Toggle listToggle;
        [SerializeField] private Toggle linkToggle;
        [SerializeField] private GameObject summaryPanel;
        [SerializeField] private GameObject listPanel;
        [SerializeField] private GameObject linkPanel;
        [SerializeField] private GameObject _trumpRedDot;

        private RoleSelectBar _roleSelectBar;
        private UIRoleSelectBar _uiRoleSelectBar;
        /// <summary>
        /// Each flag is true while its panel shows data for the current role; OnToggleChange builds
        /// a panel only while its flag is false.
        /// </summary>
        private bool summaryInit, listInit, linkInit;

        /// <summary>
        /// The role every builder reads from. It stays null until ShowForm has fetched the bar, so
        /// no builder may run before that.
        /// </summary>
        private RoleData _currentData
        {
            get
            {
                return _roleSelectBar == null ? null : _roleSelectBar.CurrentPlayer.RoleData;
            }
        }
        // Summary
        [SerializeField] private Text summaryTittle;
        [SerializeField] private Text trumpNum;
        [SerializeField] private Text trumpSkillNum;
        [SerializeField] private Text trumpLinkNum;
        [SerializeField] private Text attributeTittle;
        [SerializeField] private Text[] attribute;
        [SerializeField] private ScrollRect _scroll;
        [SerializeField] private SpecialTrumpItem _invincibleTrump;
        [SerializeField] private SpecialTrumpItem _riviveTrump;

        [SerializeField] private SummaryTrumpList _trumpList;
        [SerializeField] private Transform _trumpListParent;
        /// <summary>
        /// Pool of summary rows. Element 0 is the scene template added in Init, and further rows
        /// are cloned under _trumpListParent.
        /// </summary>
        private List<SummaryTrumpList> _trumpLists = new List<SummaryTrumpList>(3);

        // List
        [SerializeField] private TrumpItem trumpItem;
        [SerializeField] private Transform trumpItemParent;
        /// <summary>
        /// Pool for the list panel. Its order, not the sibling order, decides which pooled item
        /// receives which config on the next InitList, because configs are handed out by pool
        /// index.
        /// </summary>
        private List<TrumpItem> _trumpItems = new List<TrumpItem>();
        // Link
        [SerializeField] private TrumpLinkItem trumpLinkItem;
        [SerializeField] private Transform trumpLinkParent;
        private List<TrumpLinkItem> _trumpLinkItems = new List<TrumpLinkItem>();

        public override void Init()
        {
            base.Init();
            // Because each template is seeded into its pool, the template is the first view
            // reused, and builders only clone from the second item onward.
            _trumpItems.Add(trumpItem);
            _trumpLinkItems.Add(trumpLinkItem);
            _trumpLists.Add(_trumpList);
        }
        public override void OnFormShow(params object[] param)
        {
            base.OnFormShow(param);
            // When present, param[0] must be a boxed int or the cast throws. A nonzero value opens
            // on that page; zero or no params open the summary.
            if (param != null && param.Length > 0 && (int)param[0] != 0)
            {
                ShowFormPage((int)param[0]);
            }
            else
            {
                ShowForm();
            }

        }
        public override void OnFormHide()
        {
            base.OnFormHide();
            // Relies on ShowForm having set _roleSelectBar. The handler is added again on every
            // show, so it must be removed here or it would be subscribed twice.
            _roleSelectBar.OnSelectRoleChange -= OnHeadToggleChange;
            for (int i = 0; i < _trumpItems.Count; i++)
            {
                _trumpItems[i].RecycleIcon();
            }
            for (int i = 0; i < _trumpLinkItems.Count; i++)
            {
                _trumpLinkItems[i].RecycleItems();
            }
            for (int i = 0; i < _trumpLists.Count; i++)
            {
                _trumpLists[i].Recycle();
            }
            // The bar closes together with this form, and the forge form, which stays closed while
            // this one is shown, comes back.
            CloseForm(UIFormId.UIRoleSelectBar);
            ShowForm(UIFormId.UIForgeForm);
            _invincibleTrump.Recycle();
            _riviveTrump.Recycle();
        }
        public override void OnFormDiscover()
        {
            base.OnFormDiscover();
            // On coming back to the top, this keeps the bubble and forge forms closed and rebuilds
            // for whichever role the bar now holds.
            CloseForm(UIFormId.UIBubbleTopForm);
            CloseForm(UIFormId.UIForgeForm);
            _uiRoleSelectBar.OnFormDiscover();
            OnHeadToggleChange(_roleSelectBar.CurrentPlayer.RoleOccupation);
        }
        /// <summary>
        /// Hides the base CloseForm so that the Close button also closes the role-select bar opened
        /// in ShowForm.
        /// </summary>
        public void CloseForm()
        {
            base.CloseForm();
            CloseForm(UIFormId.UIRoleSelectBar);
        }
        /// <summary>
        /// This override and the three below mirror canvas and touch state onto the role-select bar
        /// once it has been fetched, so both forms show, hide, lock and unlock together.
        /// </summary>
        public override void DisableFormCanvas()
        {
            base.DisableFormCanvas();
            if (_uiRoleSelectBar != null)
            {
                _uiRoleSelectBar.DisableFormCanvas();
            }
        }
        public void EnableTouch()
        {
            EnableFormTouch();
            if (_uiRoleSelectBar != null)
            {
                _uiRoleSelectBar.EnableFormTouch();
            }
        }
        public void DisableTouch()
        {
            DisableFormTouch();
            if (_uiRoleSelectBar != null)
            {
                _uiRoleSelectBar.DisableFormTouch();
            }
        }
        public override void EnableFormCanvas()
        {
            base.EnableFormCanvas();
            if (_uiRoleSelectBar != null)
            {
                _uiRoleSelectBar.EnableFormCanvas();
            }
        }
        public override void OnClick(GameObject button)
        {
            base.OnClick(button);
            switch (button.name)
            {
                case "Close":
                    CloseForm();
                    break;
            }
        }

        private void ShowForm()
        {
            CloseForm(UIFormId.UIBubbleTopForm);
            CloseForm(UIFormId.UIForgeForm);
            // The flags are set to true so the OnToggleChange calls below only switch panels and
            // build nothing. On the first show _roleSelectBar is still null, so a build would read
            // null role data.
            ResetInitFlags(true);
            RegisterToggleListener();
            // Setting isOn fires OnToggleChange through the listener just registered, but only if
            // the value actually changes; the direct call covers the case where it was already on.
            summaryToggle.isOn = true;
            OnToggleChange(true);
            ShowForm(UIFormId.UIRoleSelectBar);
            if (_roleSelectBar == null)
            {
                // The bar is looked up once and kept afterwards; UIManager must already hold the
                // UIRoleSelectBar form shown on the line above.
                _uiRoleSelectBar = (UIRoleSelectBar)MonoBehaviourSingleton<UIManager>.Instance.GetForm(UIFormId.UIRoleSelectBar);
                _roleSelectBar = _uiRoleSelectBar.SelectBar;
            }
            _roleSelectBar.OnSelectRoleChange += OnHeadToggleChange;
            _roleSelectBar.ResetBar(Occupation.None);

            // Clears the flags set to true above, then builds the visible panel and the list for
            // the bar's current player.
            OnHeadToggleChange(_roleSelectBar.CurrentPlayer.RoleOccupation);
        }

        private void ShowFormPage(int page)
        {
            // The first show does the full setup; later ones reuse the discover path to refresh for
            // the current role, then add back the handler that OnFormHide removed.
            if (_roleSelectBar == null)
            {
                ShowForm();
            }
            else
            {
                OnFormDiscover();
                _roleSelectBar.OnSelectRoleChange += OnHeadToggleChange;
            }
            // Page 1 selects the list, 2 the link panel, and any other value the summary. Setting
            // isOn triggers OnToggleChange through the listeners added in ShowForm, which stay
            // registered across hides.
            switch (page)
            {
                case 1:
                    listToggle.isOn = true;
                    break;
                case 2:
                    linkToggle.isOn = true;
                    break;
                default:
                    summaryToggle.isOn = true;
                    break;
            }
        }

        private void RegisterToggleListener()
        {
            // Removing the listeners first stops repeated ShowForm calls from stacking duplicate
            // handlers. Each toggle fires on both on and off changes, and OnToggleChange ignores
            // the value and reads all three isOn states.
            summaryToggle.onValueChanged.RemoveAllListeners();
            listToggle.onValueChanged.RemoveAllListeners();
            linkToggle.onValueChanged.RemoveAllListeners();
            summaryToggle.onValueChanged.AddListener(OnToggleChange);
            listToggle.onValueChanged.AddListener(OnToggleChange);
            linkToggle.onValueChanged.AddListener(OnToggleChange);
        }

        private void RefreshRedDot()
        {
            // The dot is shown when the current role has a new or intensifiable treasure; the
            // bar's own treasure dot is refreshed alongside it.
            _trumpRedDot.SetActive(_currentData.HasNewOrCanIntensityTreasure());
            _roleSelectBar.RefreshTreasureDot();
        }

        private void OnHeadToggleChange(Occupation occupation)
        {
            // The flags go false so the visible panel rebuilds now and the others rebuild when
            // next selected.
            ResetInitFlags();
            OnToggleChange(true);
            RefreshRedDot();

            // The list is rebuilt even when its tab is hidden, which leaves listInit true. If the
            // list tab is visible, the line above has already built it and it is built a second
            // time here.
            InitList();
        }
        private void ResetInitFlags(bool flag = false)
        {
            // true marks every panel as built; false forces each one to rebuild on its next
            // showing.
            summaryInit = listInit = linkInit = flag;
        }
        public void RefreshSummuryAndLink()
        {
            // Takes the same path as a role change without changing the role, so it rebuilds the
            // visible panel and the list.
            OnHeadToggleChange(_roleSelectBar.CurrentPlayer.RoleOccupation);
        }

        public void OnToggleChange(bool value)
        {
            // The panels follow the toggle states, so any single toggle event resyncs all three.
            summaryPanel.SetActive(summaryToggle.isOn);
            listPanel.SetActive(listToggle.isOn);
            linkPanel.SetActive(linkToggle.isOn);
            if (summaryToggle.isOn && !summaryInit) InitSummary();
            if (listToggle.isOn && !listInit) InitList();
            if (linkToggle.isOn && !linkInit) InitLink();
        }

        // Triggered when:
        // click on Summary page while summaryInit is false
        // switch role while on Summary page and it's summary page
        private void InitSummary()
        {
            // 1 is the top of the scroll range, so each build starts scrolled to the top.
            _scroll.verticalNormalizedPosition = 1;
            InitTrumpTotalAttribute();
            // The title combines the class name from RoleClassConfig with the graded combat value
            // of the role's total treasure attribute.
            summaryTittle.text = string.Format(GameConst.StringSummaryTitle
                , RoleClassConfig.Get((int)_currentData.RoleOccupation).Name,
                GradeManager.GradeCombatAttribute(_currentData.SuperTreasureAttribute));
            attributeTittle.text = string.Format(GameConst.StringAttributeTitle, RoleClassConfig.Get((int)_currentData.RoleOccupation).Name);
            trumpNum.text = _currentData.GetActiveTreasureAmount().ToString();
            trumpSkillNum.text = _currentData.GetActiveTreasureSkillAmount().ToString();
            trumpLinkNum.text = _currentData.GetActiveTreasureResonanceAmount().ToString();
            RefreshSummaryTrumpItems();
            summaryInit = true;
        }

        private void RefreshSummaryTrumpItems()
        {
            // Entries 3 and 4 of AllTreasureKeys feed the two special treasure views, so that list
            // needs at least five entries.
            _invincibleTrump.Init(_currentData.AllTreasureKeys[3], _currentData);
            _riviveTrump.Init(_currentData.AllTreasureKeys[4], _currentData);
            int activeCount = _currentData.ActiveResonanceKeys.Count;
            int restCount = _currentData.ResonanceKeys.Count;
            // There is one summary row per resonance key, active keys first. Example: 2 active and
            // 3 other keys give needed 5; with only the template pooled, 4 clones are added, rows
            // 0 and 1 get the active keys and rows 2 to 4 get the others with indexes 2 to 4.
            int needed = activeCount + restCount;

            for (int i = _trumpLists.Count; i < needed; i++)
            {
                _trumpLists.Add(Instantiate(_trumpList, _trumpListParent));
            }

            // Rows past needed are hidden but kept in the pool for a later role with more keys.
            for (int i = needed; i < _trumpLists.Count; i++)
            {
                _trumpLists[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < activeCount; i++)
            {
                _trumpLists[i].Init(_currentData.ActiveResonanceKeys[i], _currentData, i);
            }

            for (int i = 0; i < restCount; i++)
            {
                _trumpLists[i + activeCount].Init(_currentData.ResonanceKeys[i], _currentData, i + activeCount);
            }
        }

        // List Total Attribute
        void InitTrumpTotalAttribute()
        {
            // attribute must hold at least two Text entries.
            attribute[0].text = _currentData.SuperTreasureAttribute.GetTrumpString1();
            attribute[1].text = _currentData.SuperTreasureAttribute.GetTitleString2();
        }

        // Triggered when:
        // click on List page while listInit is false
        // switch roles while on List page and it's List page 
        private void InitList()
        {
            // Only configs whose Class equals the current occupation are listed, in the order
            // TrumpConfig.GetValues returns them.
            TrumpConfig[] trumpConfigs = TrumpConfig.GetValues();
            List<TrumpConfig> currentRoleTrumpConfig = new List<TrumpConfig>();
            for (int i = 0; i < trumpConfigs.Length; i++)
            {
                if (trumpConfigs[i].Class == (int)_currentData.RoleOccupation)
                {
                    currentRoleTrumpConfig.Add(trumpConfigs[i]);
                }
            }

            // Growth is measured against the parent's child count, which includes hidden items and
            // the template, not against _trumpItems.Count.
            for (int i = trumpItemParent.childCount; i < currentRoleTrumpConfig.Count; i++)
            {
                _trumpItems.Add(Instantiate(trumpItem, trumpItemParent));
            }
            // Pooled items beyond the number of configs are hidden, working back from the end.
            for (int i = _trumpItems.Count - 1; i >= currentRoleTrumpConfig.Count; i--)
            {
                _trumpItems[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < currentRoleTrumpConfig.Count; i++)
            {
                TrumpItem ti = _trumpItems[i];
                if (ti != null)
                {
                    ti.gameObject.SetActive(true);
                    if (!ti.gameObject.activeSelf)
                    {
                        ti.gameObject.SetActive(true);
                    }
                    int id = currentRoleTrumpConfig[i].Id;
                    // An owned treasure opens with its attribute, its level and star cast to byte,
                    // and the held amount of the config's consumable item; any other treasure is
                    // shown closed.
                    if (_currentData.ActiveTreasureKeys.Contains(currentRoleTrumpConfig[i].Id))
                    {
                        ti.InitOpen(currentRoleTrumpConfig[i], _currentData.GetActiveTreasureAttribute(id), (byte)_currentData.ActiveTreasureLevel[id], (byte)_currentData.ActiveTreasureStar[id], InventoryManager.Instance.GetConsumableItem(currentRoleTrumpConfig[i].Item).CurrentAmount, _currentData);
                        continue;
                    }
                    ti.InitClose(currentRoleTrumpConfig[i], _currentData);
                }
            }

            // The passes from here on sort sibling order and pool order, and later passes override
            // earlier ones. Closed items go to the end, open items scoring above the first item
            // move to the pool front, then upgradeable owned items and then activatable items move
            // to the top, and items above the player's level go last.
            for (int i = trumpItemParent.childCount - 1; i >= 0; i--)
            {
                TrumpItem ti = _trumpItems[i];
                if (ti != null && !ti.Openflag)
                {
                    ti.transform.SetAsLastSibling();
                    _trumpItems.Remove(ti);
                    _trumpItems.Add(ti);
                }
            }
            for (int i = trumpItemParent.childCount - 1; i >= 0; i--)
            {
                TrumpItem ti = _trumpItems[i];
                if (ti != null && !ti.Openflag)
                {
                    ti.transform.SetAsLastSibling();
                    _trumpItems.Remove(ti);
                    _trumpItems.Add(ti);
                }
            }

            // maxfight is read once from the item at index 0 and is not updated inside the loop,
            // so every open item scoring above that value moves to the front of _trumpItems;
            // sibling order is not touched here.
            var maxfight = _trumpItems[0].FightScore;
            for (int i = 0; i < trumpItemParent.childCount; i++)
            {
                TrumpItem ti = _trumpItems[i];
                if (ti != null && ti.Openflag && ti.FightScore > maxfight)
                {
                    _trumpItems.Remove(ti);
                    _trumpItems.Insert(0, ti);
                }
            }
            for (int i = 0; i < trumpItemParent.childCount; i++)
            {
                TrumpItem ti = _trumpItems[i];
                if (ti != null && _currentData.ActiveTreasureKeys.Contains(ti._config.Id))
                {
                    // Owned items that can be intensified or star-upgraded move to the top. Moving
                    // each one first, in ascending pool order, reverses their relative order.
                    if (_currentData.CanIntensityTreasure(ti._config.Id) || _currentData.CanUpgradeStarTreasure(ti._config.Id))
                    {
                        ti.transform.SetAsFirstSibling();
                    }
                }
            }
            for (int i = 0; i < trumpItemParent.childCount; i++)
            {
                TrumpItem ti = _trumpItems[i];
                // This pass runs after the upgrade pass, so CanActive items end above the
                // upgradeable ones. Example: pool items A then B, both CanActive, finish as B, A
                // at the top.
                if (ti != null && ti.CanActive)
                {
                    ti.transform.SetAsFirstSibling();
                }
            }
            for (int i = 0; i < trumpItemParent.childCount; i++)
            {
                TrumpItem ti = _trumpItems[i];
                // This pass runs last, so any item whose config level exceeds the player's level
                // sinks to the bottom regardless of the earlier passes.
                if (ti != null && ti._config.Level > DataManager.Instance.PlayerData.PlayerLevel)
                {
                    ti.transform.SetAsLastSibling();
                }
            }
            listInit = true;
        }

        // Triggered when:
        // click on Link page while linkInit is false
        // switch roles while on Link page and it's Link page 
        private void InitLink()
        {
            // Link rows match the total number of resonance keys. Active keys take the first rows
            // with false; the remaining keys follow with true.
            int needed = _currentData.ResonanceKeys.Count + _currentData.ActiveResonanceKeys.Count;
            for (int i = _trumpLinkItems.Count; i < needed; i++)
            {
                _trumpLinkItems.Add(Instantiate(trumpLinkItem, trumpLinkParent));
            }

            // Rows are hidden from the last child down to needed, so hidden rows stay pooled.
            for (int i = trumpLinkParent.childCount - 1; i >= needed; i--)
            {
                _trumpLinkItems[i].gameObject.SetActive(false);
            }

            for (int i = 0; i < _currentData.ActiveResonanceKeys.Count; i++)
            {
                TrumpLinkItem li = _trumpLinkItems[i];
                if (li != null)
                {
                    if (!li.gameObject.activeSelf)
                    {
                        li.gameObject.SetActive(true);
                    }
                    li.Init(TrumpLinkConfig.Get(_currentData.ActiveResonanceKeys[i]), false, DataManager.Instance.PlayerData);
                }
            }
            // add rest tl items
            for (int i = _currentData.ActiveResonanceKeys.Count; i < needed; i++)
            {
                TrumpLinkItem li = _trumpLinkItems[i];
                if (li != null)
                {
                    if (!li.gameObject.activeSelf)
                    {
                        li.gameObject.SetActive(true);
                    }
                    // The index shifts back by the active count. Example: with 1 active and 2
                    // other keys, rows 1 and 2 read ResonanceKeys[0] and ResonanceKeys[1].
                    li.Init(TrumpLinkConfig.Get(_currentData.ResonanceKeys[i - _currentData.ActiveResonanceKeys.Count]), true, DataManager.Instance.PlayerData);
                }
            }

            linkInit = true;
        }

    }
}
