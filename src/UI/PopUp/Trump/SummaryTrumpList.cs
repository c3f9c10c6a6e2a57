/*
 * Makes one resonance row of the summary page visible and shows the link's configured name, with
 * "Active" when the role's ActiveResonanceKeys holds the key and "Not active" otherwise.
 */
using Assets.Scripts.Core.Data;
using Assets.Scripts.General;

namespace Assets.Scripts.UI.PopUp.Trump
{
    /// <summary>
    /// 共鸣 row of the summary page.
    /// </summary>
    public class SummaryTrumpList : TrumpRow
    {
        public void Init(int linkKey, RoleData roleData, int index)
        {
            gameObject.SetActive(true);
            Show(TrumpLinkConfig.Get(linkKey).Name, roleData.ActiveResonanceKeys.Contains(linkKey) ? "Active" : "Not active");
        }
    }
}
