/*
 * Holds a treasure's or link's attack, defense and hp, and formats them as two display lines. For
 * example, Attack 12 and Defense 4 give "Attack +12  Defense +4".
 */
namespace Assets.Scripts.Core.Data
{
    /// <summary>
    /// 法宝属性
    /// </summary>
    public class TreasureAttribute
    {
        public int Attack;
        public int Defense;
        public int Hp;

        public TreasureAttribute(int attack, int defense, int hp)
        {
            Attack = attack;
            Defense = defense;
            Hp = hp;
        }

        public string GetTrumpString1()
        {
            return "Attack +" + Attack + "  Defense +" + Defense;
        }

        public string GetTitleString2()
        {
            return "Hp +" + Hp;
        }
    }
}
