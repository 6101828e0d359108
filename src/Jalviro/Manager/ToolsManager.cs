using System;
using System.Collections.Generic;
using UnityEngine;

namespace Jalviro.Manager
{
    /// <summary>
    /// A pending DelayCall.
    /// </summary>
    public class strDelay
    {
        public float time;
        public Action call;
    }

    /// <summary>
    /// Plays the audio clips and runs delayed calls on game time.
    /// </summary>
    public class ToolsManager : MonoSingleton<ToolsManager>
    {
        private AudioSource m_audio;
        private List<strDelay> m_listDelay = new List<strDelay>();

        protected override void Init()
        {
            m_audio = gameObject.AddComponent<AudioSource>();
        }

        protected override void UnInit()
        {
        }

        /// <summary>
        /// Plays Resources "Audio/index".
        /// </summary>
        public void PlayAudio(int index = 0, bool isLoop = false)
        {
            m_audio.clip = Resources.Load<AudioClip>("Audio/" + index);
            m_audio.loop = isLoop;
            m_audio.Play();
        }

        /// <summary>
        /// Runs the call once, after that many seconds of game time.
        /// </summary>
        public strDelay DelayCall(float seconds, Action call)
        {
            strDelay delay = new strDelay { time = seconds, call = call };
            m_listDelay.Add(delay);
            return delay;
        }

        /// <summary>
        /// Cancels a delayed call; once it has run this does nothing.
        /// </summary>
        public void RemoveAllDelay(strDelay delay)
        {
            m_listDelay.Remove(delay);
        }

        void Update()
        {
            foreach (strDelay delay in m_listDelay.ToArray())
            {
                delay.time -= Time.deltaTime;
                if (delay.time <= 0 && m_listDelay.Remove(delay))
                {
                    delay.call();
                }
            }
        }
    }
}
