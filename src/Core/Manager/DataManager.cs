/*
 * Handles login. Login passes OnLogin to ConnectServer as its callback. OnLogin reads the reply's
 * "account" object and rebuilds the player level, the bag's equipment and items, one Player per
 * role, and the shop list. Last, it computes the shop's better-equipment dot.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core.Data;
using Assets.Scripts.Core.Items;
using Assets.Scripts.Core.Player;
using Assets.Scripts.General;
using LitJson;

namespace Assets.Scripts.Core.Manager
{
    public class DataManager : Singleton<DataManager>
    {
        public PlayerData PlayerData;
        public PlayerShopData PlayerShopData;

        /// <summary>
        /// Logs in and fills the player's data from the reply.
        /// </summary>
        public void Login()
        {
            ConnectServer.Instance.Login(OnLogin);
        }

        private void OnLogin(int code, JsonData data)
        {
            JsonData account = data["account"];
            PlayerData = new PlayerData { PlayerLevel = (int)account["PlayerLevel"] };
            InventoryManager.Instance.Equipments = JsonMapper.ToObject<List<Equipment>>(account["Bag"].ToJson());
            InventoryManager.Instance.ConsumableItems = JsonMapper.ToObject<List<ConsumableItem>>(account["Items"].ToJson());
            // Each role entry becomes one Player whose RoleData is built from that entry.
            PlayerController.Instance.Players = account["Roles"].Cast<JsonData>()
                .Select(role => new Player.Player { RoleData = new RoleData(role) }).ToList();
            PlayerShopData = new PlayerShopData { ShopEquipments = JsonMapper.ToObject<List<Equipment>>(account["Shop"].ToJson()) };
            // This runs last because IsBetterForRole reads the player level, the players and their
            // slots set above.
            PlayerShopData.RefreshEquipDot();
        }
    }
}
