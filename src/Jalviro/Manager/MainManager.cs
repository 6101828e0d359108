using System;
using System.Collections.Generic;

namespace Jalviro.Manager
{
    /// <summary>
    /// Runs the registered calls once a frame.
    /// </summary>
    public class MainManager : MonoSingleton<MainManager>
    {
        private List<Action> m_listUpdate = new List<Action>();

        protected override void Init()
        {
        }

        protected override void UnInit()
        {
        }

        public void RegisterUpdate(Action call)
        {
            m_listUpdate.Add(call);
        }

        public void UnregisterUpdate(Action call)
        {
            m_listUpdate.Remove(call);
        }

        void Update()
        {
            // A call may register or unregister others, so a copy is walked.
            foreach (Action call in m_listUpdate.ToArray())
            {
                call();
            }
        }
    }
}
