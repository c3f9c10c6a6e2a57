/*
 * Turns flat id and amount arrays, like the reward columns of the config tables, into
 * ConsumableItem objects.
 */
using System.Collections.Generic;

namespace Assets.Scripts.Core.Items
{
    public class ConsumableItem
    {
        public int Id;
        public int CurrentAmount;
    }

    public static class ItemTransformer
    {
        /// <summary>
        /// Item id and amount pairs as items, in order.
        /// </summary>
        public static List<ConsumableItem> TransformItems(int[] pairs)
        {
            var items = new List<ConsumableItem>();
            // An odd last element has no amount and is dropped. For example, [3, 10, 7] gives one
            // item, id 3 with amount 10.
            for (int i = 0; i + 1 < pairs.Length; i += 2)
            {
                items.Add(new ConsumableItem { Id = pairs[i], CurrentAmount = pairs[i + 1] });
            }
            return items;
        }
    }
}
