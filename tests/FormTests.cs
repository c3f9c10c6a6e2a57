using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Items;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Assets.Scripts.General;
using Assets.Scripts.UI.Base;
using Assets.Scripts.UI.Forms.Role;
using Assets.Scripts.UI.PopUp;
using Assets.Scripts.UI.RedDotTip;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts the game on the account file and works the forms through UIManager.
    /// </summary>
    public class FormTests
    {
        private const UIFormId Confirm = UIFormId.UIConfirmForm;
        private const UIFormId Box = UIFormId.UIBoxRewardForm;
        private const UIFormId Equip = UIFormId.UIChangeEquipForm;
        private const UIFormId Trump = UIFormId.UITrumpForm;

        /// <summary>
        /// xUnit creates a new instance for each test, so this runs before every test. Restart
        /// drops all sessions and the cached account, so an item that an earlier test moved through
        /// the server is read back from the file.
        /// </summary>
        public FormTests()
        {
            Server.Restart();
            // In the stub engine AddComponent calls GameStart's Awake immediately, before the test
            // body runs.
            new GameObject("Start").AddComponent<GameStart>();
        }

        private static UIManager Manager
        {
            get { return MonoBehaviourSingleton<UIManager>.Instance; }
        }

        /// <summary>
        /// The tests treat slot 0 as the weapon slot that ShowEquip opens by default.
        /// </summary>
        private static EquipmentSlot WarriorWeapon
        {
            get { return PlayerController.Instance.GetPlayer(Occupation.Warrior).RoleData.EquipmentSlots[0]; }
        }

        /// <summary>
        /// Without includeInactive the stub skips an inactive object together with its whole
        /// subtree, so only visible objects are found. Results come depth first in sibling order,
        /// which is what the index arguments below count on.
        /// </summary>
        private static GameObject[] Objects(UIFormId id, string name)
        {
            return Manager.GetForm(id).gameObject.GetComponentsInChildren<Transform>()
                .Select(t => t.gameObject).Where(o => o.name == name || o.name == name + "(Clone)").ToArray();
        }

        private static string[] Texts(UIFormId id, string name)
        {
            // Each match must carry a Text; for an object without one, GetComponent gives null and
            // reading .text throws.
            return Objects(id, name).Select(o => o.GetComponent<Text>().text).ToArray();
        }

        private static string[] Names(UIFormId id, string parent)
        {
            // Uses the first object with the parent's name and collects the texts of its active
            // descendants named "_name", which is the name label of each TrumpRow, in tree order.
            return Objects(id, parent)[0].GetComponentsInChildren<Text>().Where(t => t.gameObject.name == "_name").Select(t => t.text).ToArray();
        }

        private static void Click(UIFormId id, string name)
        {
            // Hands OnClick a new object that carries only the given name and is not in the form's
            // tree; the tests rely on OnClick choosing its action by that name.
            Manager.GetForm(id).OnClick(new GameObject(name));
        }

        private static void Press(UIFormId id, string name, int index)
        {
            // Unlike Click, this invokes the onClick event of a real Button in the tree, picking
            // it by index among the active matches.
            Objects(id, name)[index].GetComponent<Button>().onClick.Invoke();
        }

        private static void Toggle(UIFormId id, string name, int index = 0)
        {
            // Turning a toggle on switches the other toggles of its group off and then raises
            // onValueChanged, which is how the tests change pages and roles. A toggle that is
            // already on does nothing.
            Objects(id, name)[index].GetComponent<Toggle>().isOn = true;
        }

        private static void ShowEquip(Occupation occupation, EquipmentType type = EquipmentType.Weapon)
        {
            EquipmentIcon icon = new GameObject("Icon").AddComponent<EquipmentIcon>();
            // Slots are indexed by the number of the EquipmentType value.
            icon.Slot = PlayerController.Instance.GetPlayer(occupation).RoleData.EquipmentSlots[(int)type];
            Manager.ShowForm(Equip, icon);
        }

        [Fact]
        public void ExitDialogClosesThenQuits()
        {
            Manager.ShowForm(UIFormId.UIExitForm);
            ((UIExitForm)Manager.GetForm(UIFormId.UIExitForm)).InitUI();
            // The stub gives a RectTransform a width of 100 at first, so a width of 0 shows that
            // InitUI set it.
            Assert.Equal(0f, Objects(UIFormId.UIExitForm, "_recTransform")[0].transform.sizeDelta.x);
            Click(UIFormId.UIExitForm, "Close");
            Assert.Null(Manager.GetShowForm(UIFormId.UIExitForm));
            bool quit = false;
            Action onQuit = () => quit = true;
            // The stub's Quit only raises quitting, so the flag can be read after the click.
            Application.quitting += onQuit;
            Manager.ShowForm(UIFormId.UIExitForm);
            Click(UIFormId.UIExitForm, "Confirm");
            // Unsubscribing keeps this handler off the static event for later tests.
            Application.quitting -= onQuit;
            Assert.True(quit);
        }

        [Fact]
        public void ConfirmDialogRunsEachLayoutsActionOnceAndCloses()
        {
            string ran = "";
            Manager.ShowForm(Confirm, "Sure?", (Action)(() => ran += "confirm "));
            // The single-action layout shows the default confirm label, activates its three
            // objects and hides the two-button objects.
            Assert.Equal(new[] { GameConst.StringConfirm }, Texts(Confirm, "SingleConfirmText"));
            Assert.Equal(3, Objects(Confirm, "SingleConfirmGameObjects").Length);
            Assert.Empty(Objects(Confirm, "CheckBoxGameObjects"));
            Click(Confirm, "Confirm");
            // The second click must run nothing, because the log below holds "confirm " once.
            Click(Confirm, "Confirm");
            Assert.Null(Manager.GetShowForm(Confirm));
            Manager.ShowForm(Confirm, "Sure?", (Action)(() => ran += "confirm "), (Action)(() => ran += "close "));
            // When a close action is given, Close runs it and not the confirm action.
            Click(Confirm, "Close");
            Assert.Null(Manager.GetShowForm(Confirm));
            // When labels are given, the two-button layout replaces the single one, and Cancel
            // runs the "no" action.
            Manager.ShowForm(Confirm, "Sure?", "Yes", "No", (Action)(() => ran += "yes "), (Action)(() => ran += "no "));
            Assert.Equal(new[] { "Yes" }, Texts(Confirm, "ConfirmText"));
            Assert.Empty(Objects(Confirm, "SingleConfirmGameObjects"));
            Assert.Equal(3, Objects(Confirm, "CheckBoxGameObjects").Length);
            Click(Confirm, "Cancel");
            Assert.Null(Manager.GetShowForm(Confirm));
            // One entry per show: "confirm" from the first, "close" from the second and "no" from
            // the third.
            Assert.Equal("confirm close no ", ran);
        }

        [Fact]
        public void ConfirmDialogDropsCloseActionOfEarlierShow()
        {
            string ran = "";
            Manager.ShowForm(Confirm, "First", (Action)(() => { }), (Action)(() => ran += "first "));
            Manager.ShowForm(Confirm, "Second", (Action)(() => { }), (Action)(() => ran += "second "));
            Click(Confirm, "Close");
            // The second show replaces the close action of the first, so only "second " runs.
            Assert.Equal("second ", ran);
        }

        [Fact]
        public void BoxRewardShowsTaskBoxAndArenaChest()
        {
            // When no type is given, the form shows a task box: here box 2.
            Manager.ShowForm(Box, 2);
            Assert.Equal(new[] { GameConst.StringTaskRewardText }, Texts(Box, "titleText"));
            Assert.Equal(new[] { "Gold x1000", "Diamond x20" }, Texts(Box, "_cell"));
            Manager.ShowForm(Box, 3, BoxRewardType.ServerArenaBox);
            Assert.Equal(new[] { GameConst.StringArenaRewardText }, Texts(Box, "titleText"));
            Assert.Equal(new[] { "Arena Token x30", "Diamond x100", "Fire Orb Shard x1" }, Texts(Box, "_cell"));
        }

        [Fact]
        public void BoxRewardTakesTaskBoxWhenNoTypeIsPassed()
        {
            Manager.ShowForm(Box, 3, BoxRewardType.ServerArenaBox);
            Manager.ShowForm(Box, 1);
            // The arena type is not kept from the earlier show; box 1 gets the task-box title and
            // rewards.
            Assert.Equal(new[] { "Gold x500", "Stamina Potion x2" }, Texts(Box, "_cell"));
        }

        [Fact]
        public void ChangeEquipPagesAndEquipsThroughServer()
        {
            // Showing the Armor slot first checks that the next show replaces its list.
            ShowEquip(Occupation.Warrior, EquipmentType.Armor);
            ShowEquip(Occupation.Warrior);
            // Six weapons make two pages of four: four rows on page 1 and two on page 2.
            Assert.Equal(new[] { "1/2" }, Texts(Equip, "PageText"));
            Assert.Equal(new[] { "Bronze Sword  100", "Iron Sword  150", "Rusty Blade  80", "Steel Sword  220" }, Texts(Equip, "_info"));
            // Left on the first page stays on page 1.
            Click(Equip, "Left");
            Assert.Equal(new[] { "1/2" }, Texts(Equip, "PageText"));
            Click(Equip, "Right");
            Assert.Equal(new[] { "Old Dagger  60", "Knight Sword  260" }, Texts(Equip, "_info"));
            Click(Equip, "Left");
            // The asserts show that the row of the equipped Bronze Sword adds no active change
            // button. Index 0 gives Iron Sword (see the session test) and index 2 gives Steel
            // Sword.
            Press(Equip, "_changeButton", 2);
            Assert.Null(Manager.GetShowForm(Equip));
            Assert.Equal("Steel Sword", WarriorWeapon.EquippedEquipment.Name);
            Assert.False(MonoBehaviourSingleton<RedTipControl>.Instance.RedDots[RedDotType.ShopRed]);
            // The server changed its in-memory account, so the equip survives a fresh Login.
            DataManager.Instance.Login();
            Assert.Equal("Steel Sword", WarriorWeapon.EquippedEquipment.Name);
        }

        [Fact]
        public void ChangeEquipFillsOnePageWithoutEquippedItem()
        {
            ShowEquip(Occupation.Mage);
            // Four candidates fill one page, and the page text stays hidden, so no object is
            // found.
            Assert.Empty(Objects(Equip, "PageText"));
            Assert.Equal(4, Texts(Equip, "_info").Length);
        }

        [Fact]
        public void ChangeEquipWithExpiredSessionAsksToLogInAgain()
        {
            ShowEquip(Occupation.Warrior);
            // Restart forgets the form's session, so the server answers CodeSessionInvalid and
            // changes nothing.
            Server.Restart();
            Press(Equip, "_changeButton", 0);
            Assert.Equal(new[] { ErrorCode.TIP_SESSION_INVALID }, Texts(Confirm, "DescribeText"));
            Assert.Equal("Bronze Sword", WarriorWeapon.EquippedEquipment.Name);
            // After the dialog is confirmed, a fresh show and the same press succeed; index 0
            // skips the equipped Bronze Sword's row and picks Iron Sword.
            Click(Confirm, "Confirm");
            ShowEquip(Occupation.Warrior);
            Press(Equip, "_changeButton", 0);
            Assert.Equal("Iron Sword", WarriorWeapon.EquippedEquipment.Name);
        }

        [Fact]
        public void TrumpFormShowsSummaryAndListOfFirstRole()
        {
            Manager.ShowForm(Trump);
            Assert.Equal(new[] { "Warrior  Combat 670" }, Texts(Trump, "summaryTittle"));
            Assert.Equal(new[] { "3", "2", "2" }, new[] { "trumpNum", "trumpSkillNum", "trumpLinkNum" }.SelectMany(n => Texts(Trump, n)));
            Assert.Equal(new[] { "Attack +65  Defense +175", "Hp +1900" }, Texts(Trump, "attribute").Take(2));
            Assert.Equal(new[] { "Aegis", "Phoenix Feather" }, Names(Trump, "_invincibleTrump").Concat(Names(Trump, "_riviveTrump")));
            Assert.Equal(new[] { "Storm Pact", "Guardian Pact", "Legend Pact" }, Names(Trump, "_trumpListParent"));
            // Turning on listToggle switches to the list page, whose rows are then the active
            // ones.
            Toggle(Trump, "listToggle");
            Assert.Equal(new[] { "Fire Orb", "Iron Seal", "Aegis", "Wind Bell", "Phoenix Feather", "Dragon Crest" }, Names(Trump, "trumpItemParent"));
            Click(Trump, "Close");
            // Closing the treasure form also hides the role select bar shown beside it.
            Assert.Null(Manager.GetShowForm(UIFormId.UIRoleSelectBar));
        }

        [Fact]
        public void TrumpFormRebuildsPagesForChosenRole()
        {
            // Dropped from the manager, so this is the form's first show, as on a fresh start.
            ((Dictionary<UIFormId, BaseForm>)typeof(UIManager).GetField("_forms", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Manager)).Remove(Trump);
            Manager.ShowForm(Trump, 2);
            Assert.Equal(new[] { "Storm Pact", "Guardian Pact", "Legend Pact" }, Names(Trump, "trumpLinkParent"));
            // Choosing the second head of the role bar rebuilds the link and list pages for that
            // role, which the summary below names as the mage.
            Toggle(UIFormId.UIRoleSelectBar, "_heads", 1);
            Assert.Equal(new[] { "Arcane Pact", "Ward Pact" }, Names(Trump, "trumpLinkParent"));
            Assert.Equal("Frost Gem", Names(Trump, "trumpItemParent")[0]);
            Toggle(Trump, "summaryToggle");
            Assert.Equal(new[] { "Mage  Combat 38" }, Texts(Trump, "summaryTittle"));
            Click(Trump, "Close");
        }

        [Fact]
        public void TreasureRules()
        {
            RoleData warrior = PlayerController.Instance.GetPlayer(Occupation.Warrior).RoleData;
            Assert.True(warrior.CanActiveTreasure(103));
            Assert.False(warrior.CanActiveTreasure(105));
            Assert.False(warrior.CanActiveTreasure(102));
            Assert.True(warrior.CanIntensityTreasure(101));
            Assert.False(warrior.CanIntensityTreasure(104));
            Assert.False(warrior.CanUpgradeStarTreasure(101));
            // With 20 of item 11, the warrior has enough to raise the star of treasure 101.
            InventoryManager.Instance.GetConsumableItem(11).CurrentAmount = 20;
            Assert.True(warrior.CanUpgradeStarTreasure(101));
            warrior.ActiveTreasureStar[101] = 5;
            // At star 5, the upgrade is refused again even with the items.
            Assert.False(warrior.CanUpgradeStarTreasure(101));
            Assert.Equal(300, GradeManager.GradeCombatAttribute(warrior.GetActiveTreasureAttribute(104)));
            Assert.Equal(new[] { 1003 }, warrior.ResonanceKeys);
        }
    }
}
