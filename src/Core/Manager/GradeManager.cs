using Assets.Scripts.Core.Data;

namespace Assets.Scripts.Core.Manager
{
    public static class GradeManager
    {
        /// <summary>
        /// Combat score: attack x 2 + defense x 2 + hp / 10.
        /// </summary>
        public static int GradeCombatAttribute(TreasureAttribute attribute)
        {
            return attribute.Attack * 2 + attribute.Defense * 2 + attribute.Hp / 10;
        }
    }
}
