// A plain stand-in for the game's server, in the same process: it keeps one account in memory,
// read from account.json at its first request, and answers requests given as JSON text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LitJson;

namespace GameServer
{
    public static class Server
    {
        public const int CodeSessionInvalid = 816;
        public const int CodeCannotApply = 1;
        private static readonly HashSet<string> Sessions = new HashSet<string>();
        private static JsonData _account;

        /// <summary>
        /// Takes a request and returns the reply (code, data), both as JSON text.
        /// </summary>
        public static string Call(string requestText)
        {
            if (_account == null)
            {
                _account = JsonMapper.ToObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "account.json")));
            }
            JsonData request = JsonMapper.ToObject(requestText);
            var reply = new JsonData { ["code"] = 0, ["data"] = null };
            switch ((string)request["cmd"])
            {
                case "login":
                    string session = Guid.NewGuid().ToString();
                    Sessions.Add(session);
                    reply["data"] = new JsonData { ["session"] = session, ["account"] = _account };
                    break;
                case "roleEquip":
                    reply["code"] = Sessions.Contains((string)request["session"]) ? RoleEquip(request) : CodeSessionInvalid;
                    break;
            }
            return reply.ToJson();
        }

        /// <summary>
        /// Forgets the sessions and reads the account file again at the next request.
        /// </summary>
        public static void Restart()
        {
            Sessions.Clear();
            _account = null;
        }

        /// <summary>
        /// Moves a bag item into the role's slot, and the item it replaces back to the bag.
        /// </summary>
        private static int RoleEquip(JsonData request)
        {
            JsonData bag = _account["Bag"];
            JsonData role = Find(_account["Roles"], (long)request["roleId"]);
            JsonData equipment = Find(bag, (long)request["equipId"]);
            int slot = (int)request["slot"];
            if (role == null || equipment == null)
            {
                return CodeCannotApply;
            }
            JsonData equips = role["Equips"];
            JsonData worn = equips.Cast<JsonData>().FirstOrDefault(e => (int)e["Type"] == slot);
            if (worn != null)
            {
                equips.Remove(worn);
                bag.Add(worn);
            }
            bag.Remove(equipment);
            equips.Add(equipment);
            return 0;
        }

        private static JsonData Find(JsonData list, long id)
        {
            return list.Cast<JsonData>().FirstOrDefault(e => (long)e["DataBaseId"] == id);
        }
    }
}
