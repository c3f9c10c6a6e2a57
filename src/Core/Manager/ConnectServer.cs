/*
 * Sends each request as JSON text to Server.Call, parses the reply and hands its code and data to
 * the callback before returning. Login stores the reply's session, which GetRoleEquip then sends,
 * so Login must run first.
 */
using System;
using Assets.Scripts.General;
using GameServer;
using LitJson;

namespace Assets.Scripts.Core.Manager
{
    /// <summary>
    /// 服务器连接: builds each request, hands it to the server and calls back with the reply's
    /// code and data.
    /// </summary>
    public class ConnectServer : Singleton<ConnectServer>
    {
        private string _session;

        public void Login(Action<int, JsonData> callBack)
        {
            JsonData reply = Send(new JsonData { ["cmd"] = "login" });
            // Kept for every later request; a new Login replaces it.
            _session = (string)reply["data"]["session"];
            callBack((int)reply["code"], reply["data"]);
        }

        public void GetRoleEquip(int roleId, long equipId, int slot, Action<int, JsonData> callBack)
        {
            JsonData reply = Send(new JsonData { ["cmd"] = "roleEquip", ["session"] = _session, ["roleId"] = roleId, ["equipId"] = equipId, ["slot"] = slot });
            callBack((int)reply["code"], reply["data"]);
        }

        private static JsonData Send(JsonData request)
        {
            return JsonMapper.ToObject(Server.Call(request.ToJson()));
        }
    }
}
