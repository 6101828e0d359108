using proCommon;
using UnityEngine;

namespace Jalviro
{
    /// <summary>
    /// The start: the scene's MonoBehaviour that holds the canvas. Awake hands it to the managers,
    /// and Start, after every Awake, shows the HUD.
    /// </summary>
    public class MainMono : MonoBehaviour
    {
        public Transform m_tranCanvas;

        void Awake()
        {
            UIManager.Instance.SetComponent(this);
            UIManager.Instance.Init();
            AllDataManager.Instance.SetComponent(this);
            AllDataManager.Instance.Init();
        }

        void Start()
        {
            UIManager.Instance.ShowPanel<Panel_Game>(panelLevel.Normal);
        }
    }
}
