// The example host: it plays the Unity player's part. It adds the start to a GameObject, then
// reads commands from standard input, one a line, and prints the screen after each:
//   show FORM [ARGS]     click FORM NAME [N]     toggle FORM NAME [N]
using System;
using System.Linq;
using Assets.Scripts.Core.Items;
using Assets.Scripts.Core.Manager;
using Assets.Scripts.Core.Player;
using Assets.Scripts.General;
using Assets.Scripts.UI.Base;
using Assets.Scripts.UI.Forms.Role;
using Assets.Scripts.UI.PopUp;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class Program
    {
        /// <summary>
        /// The UI manager singleton; UIManager loads every form under its GameObject, so Print
        /// walks the screen from there.
        /// </summary>
        private static readonly UIManager Manager = MonoBehaviourSingleton<UIManager>.Instance;

        public static void Main()
        {
            bool quit = false;
            // Quitting the application ends the read loop after the current command finishes.
            Application.quitting += () => quit = true;
            // Adding GameStart runs its Awake, which starts the login that fills the players, the
            // bag and the shop.
            new GameObject("Start").AddComponent<GameStart>();
            string line;
            // The loop also ends when standard input runs out and ReadLine returns null.
            while (!quit && (line = Console.ReadLine()) != null)
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                // Blank lines and one-word lines are skipped without an echo, because every
                // command needs a verb and a form id.
                if (words.Length < 2)
                {
                    continue;
                }
                Console.WriteLine("> " + line);
                UIFormId id = Enum.Parse<UIFormId>(words[1]);
                // A count is read only for click and toggle, from the fourth word. For example,
                // "click UITrumpForm Close 2" picks the second object named Close. Without a
                // fourth word the count is 1.
                int n = words.Length > 3 && words[0] != "show" ? int.Parse(words[3]) : 1;
                if (words[0] == "show")
                {
                    Show(id, words.Skip(2).ToArray());
                }
                else if (Manager.GetShowForm(id) == null || !Manager.GetShowForm(id).GetComponent<GraphicRaycaster>().enabled)
                {
                    // Click and toggle act only on a shown form whose GraphicRaycaster is on, as a
                    // real touch would.
                    Console.WriteLine("refused: " + id + " is not shown or its touch is off");
                }
                else if (words[0] == "click")
                {
                    Click(Manager.GetShowForm(id), words[2], n);
                }
                else
                {
                    // Setting the nth named Toggle on runs its listeners only if it was off.
                    Find<Toggle>(Manager.GetShowForm(id), words[2], n).isOn = true;
                }
                // After each command the whole UI tree under the manager is printed.
                Print(Manager.gameObject, "");
            }
        }

        private static void Show(UIFormId id, string[] args)
        {
            // By default each argument goes through Parse. The confirm and change-equipment forms
            // get built arguments instead.
            object[] param = args.Select(Parse).ToArray();
            if (id == UIFormId.UIConfirmForm)
            {
                string text = "Confirm layout " + args[0];
                // The first argument picks the confirm layout. "5" gives text, two labels and two
                // actions, "3" gives text and two actions, and any other value gives text and one
                // action.
                param = args[0] == "5" ? new object[] { text, "Yes", "No", Ran("confirm"), Ran("cancel") }
                    : args[0] == "3" ? new object[] { text, Ran("confirm"), Ran("close") }
                    : new object[] { text, Ran("confirm") };
            }
            else if (id == UIFormId.UIChangeEquipForm)
            {
                // The change-equipment form gets an EquipmentIcon that holds a role's slot. For
                // example, "show UIChangeEquipForm Warrior Armor" uses the Warrior's slot at index
                // 1.
                EquipmentIcon icon = new GameObject("EquipmentIcon").AddComponent<EquipmentIcon>();
                icon.Slot = PlayerController.Instance.GetPlayer(Enum.Parse<Occupation>(args[0])).RoleData.EquipmentSlots[(int)Enum.Parse<EquipmentType>(args[1])];
                param = new object[] { icon };
            }
            Manager.ShowForm(id, param);
            if (id == UIFormId.UIExitForm)
            {
                ((UIExitForm)Manager.GetForm(id)).InitUI();
            }
        }

        private static object Parse(string word)
        {
            // Integers are tried first, then BoxRewardType names, then the word itself is kept. So
            // "3" gives 3, "TaskBox" gives the enum value, and any other word stays a string.
            return int.TryParse(word, out int number) ? number : Enum.TryParse(word, out BoxRewardType type) ? type : word;
        }

        private static Action Ran(string name)
        {
            // Each action prints its name, so the output shows which callback a form ran.
            return () => Console.WriteLine(name + " action ran");
        }

        private static void Click(BaseForm form, string name, int n)
        {
            Transform found = Find<Transform>(form, name, n);
            Button button = found == null ? null : found.GetComponent<Button>();
            // A found object with a Button gets its onClick invoked. An object without one goes to
            // the form's OnClick; if nothing matched, OnClick gets a new GameObject with that
            // name.
            if (button != null)
            {
                button.onClick.Invoke();
            }
            else
            {
                form.OnClick(found == null ? new GameObject(name) : found.gameObject);
            }
        }

        private static T Find<T>(BaseForm form, string name, int n) where T : Component
        {
            // n counts from 1 among the form's active matching components, in hierarchy order. A
            // count past the end gives null.
            return form.gameObject.GetComponentsInChildren<T>().Where(c => c.gameObject.name == name).ElementAtOrDefault(n - 1);
        }

        /// <summary>
        /// The active objects in sibling order, with each Text's text and each Toggle's state.
        /// </summary>
        private static void Print(GameObject gameObject, string indent)
        {
            Canvas canvas = gameObject.GetComponent<Canvas>();
            // An inactive object or a disabled canvas hides its whole subtree, so nothing under it
            // is printed.
            if (!gameObject.activeSelf || canvas != null && !canvas.enabled)
            {
                return;
            }
            Text text = gameObject.GetComponent<Text>();
            Toggle toggle = gameObject.GetComponent<Toggle>();
            // A line reads like "Title: Hello" for a Text, or "Sound [on]" for a Toggle.
            Console.WriteLine(indent + gameObject.name + (text == null ? "" : ": " + text.text) + (toggle == null ? "" : toggle.isOn ? " [on]" : " [off]"));
            for (int i = 0; i < gameObject.transform.childCount; i++)
            {
                // Children follow in sibling order, indented two spaces deeper.
                Print(gameObject.transform.GetChild(i).gameObject, indent + "  ");
            }
        }
    }
}
