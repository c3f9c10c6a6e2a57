/*
 * Shows reward items as one Text per item, reading "item name xamount" with the name taken from
 * ItemConfig. Cells persist across calls: the serialized template is the first cell, and more
 * cells are cloned under _cellParent as needed.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.Items;
using Assets.Scripts.General;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Customs
{
    /// <summary>
    /// 奖励列表: one cell per item, made from the template cell and reused.
    /// </summary>
    public class RewardListBar : MonoBehaviour
    {
        [SerializeField] private Text _cell;
        [SerializeField] private Transform _cellParent;
        private readonly List<Text> _cells = new List<Text>();

        public void Init(List<ConsumableItem> items)
        {
            // Every cell is hidden first, so cells past the new item count stay hidden.
            RecycleItems(true);
            for (int i = 0; i < items.Count; i++)
            {
                if (i == _cells.Count)
                {
                    // For example, a first call with 3 items uses the template as cell 0 and
                    // clones cells 1 and 2. A later call with 2 items reuses cells 0 and 1 and
                    // leaves cell 2 hidden.
                    _cells.Add(i == 0 ? _cell : Instantiate(_cell, _cellParent));
                }
                _cells[i].gameObject.SetActive(true);
                _cells[i].text = ItemConfig.Get(items[i].Id).Name + " x" + items[i].CurrentAmount;
            }
        }

        public void RecycleItems(bool hide)
        {
            for (int i = 0; i < _cells.Count; i++)
            {
                // Passing false shows every cell.
                _cells[i].gameObject.SetActive(!hide);
            }
        }
    }
}
