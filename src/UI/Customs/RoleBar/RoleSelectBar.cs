/*
 * Shows head toggles matched by index to PlayerController's roles. Turning a head on selects that
 * player. Select stores it as CurrentPlayer, turns its head on, and raises OnSelectRoleChange with
 * its occupation. ResetBar hides heads beyond the role count and selects a role.
 * RefreshTreasureDot lights each role's dot when a treasure can be activated or strengthened.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core.Player;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Customs.RoleBar
{
    /// <summary>
    /// 角色选择栏: one head toggle per player role; the toggled head is the current player.
    /// </summary>
    public class RoleSelectBar : MonoBehaviour
    {
        [SerializeField] private Toggle[] _heads;
        [SerializeField] private GameObject[] _treasureDots;
        public Player CurrentPlayer { get; private set; }
        public event Action<Occupation> OnSelectRoleChange;

        private void Awake()
        {
            for (int i = 0; i < _heads.Length; i++)
            {
                // A copy of i lets each listener keep its own head index.
                int index = i;
                _heads[i].onValueChanged.AddListener(isOn =>
                {
                    // Only a head turning on selects; turning off does nothing.
                    if (isOn)
                    {
                        Select(PlayerController.Instance.Players[index]);
                    }
                });
            }
        }

        /// <summary>
        /// Shows a head per player role and selects the role, the first one for None.
        /// </summary>
        public void ResetBar(Occupation occupation)
        {
            List<Player> players = PlayerController.Instance.Players;
            for (int i = 0; i < _heads.Length; i++)
            {
                // Heads beyond the number of roles are hidden.
                _heads[i].gameObject.SetActive(i < players.Count);
            }
            // None picks the first role, which needs at least one player.
            Select(occupation == Occupation.None ? players[0] : PlayerController.Instance.GetPlayer(occupation));
        }

        public void RefreshTreasureDot()
        {
            List<Player> players = PlayerController.Instance.Players;
            for (int i = 0; i < _treasureDots.Length; i++)
            {
                // A dot lights only if a role exists at its index.
                _treasureDots[i].SetActive(i < players.Count && players[i].RoleData.HasNewOrCanIntensityTreasure());
            }
        }

        private void Select(Player player)
        {
            // Returns for the current player, which also ends the re-entry from setting isOn
            // below. The listener calls Select again, but CurrentPlayer is already set, so the
            // event fires once.
            if (player == CurrentPlayer)
            {
                return;
            }
            CurrentPlayer = player;
            _heads[PlayerController.Instance.Players.IndexOf(player)].isOn = true;
            if (OnSelectRoleChange != null)
            {
                OnSelectRoleChange(player.RoleOccupation);
            }
        }
    }
}
