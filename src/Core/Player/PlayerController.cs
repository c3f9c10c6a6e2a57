/*
 * Stores the roles filled at login and finds the first role with a given occupation, or null if
 * none has it.
 */
using System.Collections.Generic;
using Assets.Scripts.General;

namespace Assets.Scripts.Core.Player
{
    public class PlayerController : Singleton<PlayerController>
    {
        public List<Player> Players = new List<Player>();

        public Player GetPlayer(Occupation occupation)
        {
            return Players.Find(player => player.RoleOccupation == occupation);
        }
    }
}
