namespace Jalviro.Const
{
    public class Const : Singleton<Const>
    {
        /// <summary>
        /// The ad slots: [0] the banner shown at start, [1] the interstitial, [2] the rewarded video.
        /// </summary>
        public string[] AdList = new string[] { "banner", "interstitial", "rewardVideo" };

        protected override void Init()
        {
        }

        protected override void UnInit()
        {
        }
    }
}
