/*
 * Fills one treasure row of the list page in one of two states. InitOpen is for a treasure the
 * role has active and shows its level, star, item count and a combat score graded from its
 * attribute. InitClose is for an inactive treasure, and its state text says whether the role can
 * activate it. Both go through Init, which stores the config and the open flag on the row.
 */
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.General;

namespace Assets.Scripts.UI.PopUp.Trump
{
    /// <summary>
    /// 法宝 of the list page: open when the role has it active.
    /// </summary>
    public class TrumpItem : TrumpRow
    {
        public TrumpConfig _config;
        public bool Openflag;
        public bool CanActive;
        public int FightScore;

        public void InitOpen(TrumpConfig config, TreasureAttribute attribute, byte level, byte star, int itemAmount, RoleData roleData)
        {
            FightScore = GradeManager.GradeCombatAttribute(attribute);
            CanActive = false;
            // For example, level 3, star 2, 5 items and a score of 300 give "Lv.3  Star 2  Items 5
            // Combat 300".
            Init(config, true, "Lv." + level + "  Star " + star + "  Items " + itemAmount + "  Combat " + FightScore);
        }

        public void InitClose(TrumpConfig config, RoleData roleData)
        {
            FightScore = 0;
            // CanActive is worked out only for closed rows; an open row always has it false.
            CanActive = roleData.CanActiveTreasure(config.Id);
            Init(config, false, CanActive ? "Can activate" : "Not active");
        }

        public void RecycleIcon()
        {
            Recycle();
        }

        private void Init(TrumpConfig config, bool open, string state)
        {
            _config = config;
            Openflag = open;
            Show(config.Name, state);
        }
    }
}
