using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

namespace Jalviro
{
    /// <summary>
    /// The pooled Tip: shows a tip by id, then goes back to UIPool.
    /// </summary>
    public class UITipCol : MonoBehaviour
    {
        public float DelayTime = 1.5f;

        private Dictionary<int, string> m_dicTips = new Dictionary<int, string>()
        {
            { 9, "未达到条件" },
            { 11, "提现失败" },
        };

        public void TxtId(int id)
        {
            GetComponent<Text>().text = m_dicTips[id];
            CancelInvoke();
            Invoke("Recycle", DelayTime);
        }

        void Recycle()
        {
            PoolManager.Pools["UIPool"].Despawn(transform);
        }
    }
}
