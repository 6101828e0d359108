// Stand-in for the withdrawal server (WeChatNetwork). It keeps, in memory, a user id for each
// open id and the total paid out to each user. A test may make it refuse the next payout.
using System;
using System.Collections.Generic;

namespace WeChatNetwork
{
    public class WeChatData
    {
        public int user_id;
        public int total_amount;
    }

    public class WeChatStruct
    {
        public int code;
        public string msg;
        public WeChatData data;
    }

    public class WeChatSingleton
    {
        readonly Dictionary<string, int> m_Users = new Dictionary<string, int>();
        readonly Dictionary<int, int> m_Totals = new Dictionary<int, int>();

        public static WeChatSingleton Instance { get; } = new WeChatSingleton();

        /// <summary>Set by a test: the next payout is refused.</summary>
        public bool refuseNextBonus;

        public void WeChatLogin(string openId, Action<WeChatStruct> callback)
        {
            if (!m_Users.TryGetValue(openId, out var userId))
            {
                userId = m_Users[openId] = 1000 + m_Users.Count;
                m_Totals[userId] = 0;
            }
            callback(new WeChatStruct { code = 0, msg = "ok", data = new WeChatData { user_id = userId, total_amount = m_Totals[userId] } });
        }

        public void WeChatTakeBonus(int userId, int amount, bool flag, Action<WeChatStruct> callback)
        {
            if (!m_Totals.ContainsKey(userId) || refuseNextBonus)
            {
                refuseNextBonus = false;
                callback(new WeChatStruct { code = 1, msg = "refused" });
                return;
            }
            m_Totals[userId] += amount;
            callback(new WeChatStruct { code = 0, msg = "ok", data = new WeChatData { user_id = userId, total_amount = m_Totals[userId] } });
        }
    }
}
