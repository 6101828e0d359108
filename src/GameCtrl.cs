/*
 * Runs a drop-and-merge ball game. At start it rebuilds the balls saved in GameData, and then it
 * writes every ball's position and level back once a second. LoadSphere spawns one ball that moves
 * at the top, and a tap outside the UI drops it, pushes it down and schedules the next spawn.
 * isPlaying controls both spawning and dropping: Fail clears it, while Revive, FailLV and the end
 * of Pass set it again. AllSphere is filled by SphereCtrl.NoMoveSelf and emptied by
 * SphereCtrl.OnDestroy, so it tracks the balls on the field.
 */
using Jalviro;
using Jalviro.Manager;
using System.Collections;
using System.Collections.Generic;
using System.Security.Principal;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class GameCtrl : MonoSingleton<GameCtrl>
{
    public GameObject MoveSphere;
    public bool isPlaying;
    public int HD_Sld;
    public int CurrentScore;
    LayerMask canDrag;
    GameData gameData;
    public Camera uiCamera;
    private int heChengCount;//合成的次数

    public int closeHDCount; // 合成每次的爆震次数
    [HideInInspector]
    public int loadIndex;

    public Transform Bg_1;
    public Transform Bg_2;
    public GameObject Di;
    public GameObject Open;

    public GameObject DiBg;

    /// <summary>
    /// These are the levels for the first seven spawns, loadIndex 0 to 6; later spawns are random.
    /// </summary>
    public int[] loadSphereArray = { 1, 1, 1, 2, 3, 3, 2 };
    public int LianJiCount; // 连击数

    public GameObject PassTX;

    protected override void Init()
    {
        gameData = DataManager.Instance.data;
        // 1 << 8 selects layer 8 only.
        canDrag = 1 << 8;
        isPlaying = true;
        LoadLv();
        ReadPos();
        StartCoroutine("SavePos");
    }
    IEnumerator SavePos()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            List<double[]> pos = new List<double[]>();
            List<int> Lvs = new List<int>();
            // Position and level go in at the same index, and ReadPos depends on that pairing.
            for (int i = 0; i < AllSphere.Count; i++)
            {
                int level = AllSphere[i].GetComponent<SphereCtrl>().Lv;
                double[] tra = { AllSphere[i].transform.position.x, AllSphere[i].transform.position.y, AllSphere[i].transform.position.z };
                pos.Add(tra);
                Lvs.Add(level);
            }
            gameData.ListPos = pos;
            gameData.SphereLv = Lvs;
            DataManager.Instance.SaveByJson();
        }

    }

    /// <summary>
    /// 读档点位置
    /// </summary> 
    void ReadPos()
    {
        // SphereLv and ListPos must have equal length and matching order, as SavePos writes them.
        // Each rebuilt ball goes through NoMoveSelf, which also adds it back to AllSphere.
        for(int i=0;i< gameData.SphereLv.Count; i++)
        {
            GameObject g = Instantiate(Resources.Load<GameObject>("Player/Sphere_" + gameData.SphereLv[i]), new Vector3((float)gameData.ListPos[i][0], (float)gameData.ListPos[i][1], (float)gameData.ListPos[i][2]), Quaternion.identity);
            g.GetComponent<SphereCtrl>().NoMoveSelf();
        }
        
    }


 


    protected override void UnInit()
    {

    }
    /// <summary>
    /// 加载关卡的数据
    /// </summary>
    public void LoadLv()
    {
        if (MoveSphere != null)
        {
            Destroy(MoveSphere);
        }
        CurrentScore = 0;
        loadIndex = 0;
        // This cancels any queued LoadSphere, so a pending spawn cannot add a second moving ball
        // after the reset.
        CancelInvoke();

        LoadSphere();
    }
    /// <summary>
    /// 加载球
    /// </summary>
    void LoadSphere()
    {
        if (isPlaying)
        {
            int lv = 1;
            if (loadIndex <= 6)
            {
                lv = loadSphereArray[loadIndex];
                
            }
            else
            {
                /// 按比例加载
                lv = Random.Range(1, 101);
                if (lv <= 25)
                {
                    lv = 1;
                }
                else if (lv <= 50)
                {
                    lv = 2;
                }
                else if (lv <= 75)
                {
                    lv = 3;
                }
                else if (lv <= 90)
                {
                    lv = 4;
                }
                else lv = 5;
            }

            // 是新手引导，且自身是第一关就固定生成两个1级球
            if (HD_DataManager.Instance.data.isNewPlayerHD && gameData.currentLV == 1)
            {
                // These two fixed balls are added on every spawn while the guide flag is set and
                // the level is 1.
                GameObject g = Instantiate(Resources.Load<GameObject>("Player/Sphere_" + 1), new Vector3(-25, -45, 0), Quaternion.identity);
                GameObject g2 = Instantiate(Resources.Load<GameObject>("Player/Sphere_" + 1), new Vector3(25, -45, 0), Quaternion.identity);
                g2.GetComponent<SphereCtrl>().NoMoveSelf();
                g.GetComponent<SphereCtrl>().NoMoveSelf();
            }


            MoveSphere = Instantiate(Resources.Load<GameObject>("Player/Sphere_" + lv));
            MoveSphere.GetComponent<SphereCtrl>().MoveSelf();

            loadIndex++;
        }
        else
        {
            // While play is paused, this retries every 1.7 s until isPlaying is true again.
            Invoke("LoadSphere", 1.7f);
        }
    }
    void Update()
    {
        // __EnterUICheck returns true unless a touch began this frame and hit no UI, so a drop
        // needs a fresh touch outside the UI.
        if (Input.GetMouseButtonDown(0) && !__EnterUICheck() && MoveSphere && isPlaying)
        {
            ToolsManager.Instance.PlayAudio(6);
            LianJiCount = 0;
            UIManager.Instance.GetPanel<Panel_Game>().NewPlayerYinDao();
            Vector3 dropPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // This clamps x to the range from -MoveDic to MoveDic. For example, with MoveDic 30, a
            // tap at x = 42 drops the ball at x = 30.
            if (dropPos.x > MoveSphere.GetComponent<SphereCtrl>().MoveDic)
            {
                dropPos.x = MoveSphere.GetComponent<SphereCtrl>().MoveDic;
            }
            if (dropPos.x < -MoveSphere.GetComponent<SphereCtrl>().MoveDic)
            {
                dropPos.x = -MoveSphere.GetComponent<SphereCtrl>().MoveDic;
            }
            dropPos.z = 0;
            // The ball keeps its current height, so only the horizontal position follows the tap.
            dropPos.y = MoveSphere.transform.position.y;
            MoveSphere.transform.position = dropPos;
            MoveSphere.GetComponent<SphereCtrl>().NoMoveSelf();
            MoveSphere.GetComponent<JellySprite>().AddForce(Vector3.down * 4000);
            // Clearing the reference blocks further drops until LoadSphere spawns the next ball
            // 1.2 s later.
            MoveSphere = null;
            Invoke("LoadSphere", 1.2f);
        }
    }
    [HideInInspector]
    public List<GameObject> AllSphere = new List<GameObject>(); // 场上所有跳跳球;
    bool __EnterUICheck()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)/// 首次点击;
            {
                return Check(Input.GetTouch(0).position);
            }
        }
        return true;
    }
    /// <summary>
    /// Returns true when any EventSystem raycaster reports a hit at that screen point.
    /// </summary>
    bool Check(Vector2 mousePos)
    {
        PointerEventData eventData = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        eventData.position = mousePos;
        List<UnityEngine.EventSystems.RaycastResult> list = new List<UnityEngine.EventSystems.RaycastResult>();
        UnityEngine.EventSystems.EventSystem.current.RaycastAll(eventData, list);
        if (list.Count > 0)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 失败
    /// </summary>
    public void Fail()
    {
        isPlaying = false;
        UIManager.Instance.ShowPanel<Panel_Revive>(panelLevel.Normal);
    }
    /// <summary>
    /// 复活
    /// </summary>
    public void Revive()
    {
        for (int i = 0; i < AllSphere.Count; i++)
        {
            // Balls at or above y = 15 are cleared, and each one adds its level to the score.
            // Destroy takes effect after the frame, so OnDestroy does not shrink the list during
            // this loop.
            if (AllSphere[i].transform.position.y >= 15)
            {
                CurrentScore += AllSphere[i].GetComponent<SphereCtrl>().Lv;
                Destroy(AllSphere[i]);
            }
        }
        isPlaying = true;
    }
    /// <summary>
    /// 游戏失败，从第一关重新开始
    /// </summary>
    public void FailLV()
    {
        // The level is reset and saved before the field is cleared and rebuilt.
        gameData.currentLV = 1; 
        DataManager.Instance.SaveByJson();

        for (int i = 0; i < AllSphere.Count; i++)
        {
            Destroy(AllSphere[i]);
        }

        LoadLv();
        isPlaying = true;
    }

    public void PassLV()
    {
        StartCoroutine("Pass");
    }
    IEnumerator Pass()
    {
        Di.SetActive(false);
        Open.SetActive(true);
        yield return new WaitForSeconds(1);

        // Both backgrounds rise 220 over 2 s. Any background that ends at or above y = 50 then
        // drops 440, so the two take turns. For example, a background at 10 rises to 230 and is
        // moved to -210.
        Bg_1.DOMoveY(Bg_1.transform.position.y + 220, 2);
        Bg_2.DOMoveY(Bg_2.transform.position.y + 220, 2).OnComplete(() =>
        {
            if (Bg_1.transform.position.y >= 50)
            {
                Bg_1.transform.position -= Vector3.up * 440;
            }
            if (Bg_2.transform.position.y >= 50)
            {
                Bg_2.transform.position -= Vector3.up * 440;
            }
            Di.SetActive(true);
            Open.SetActive(false);

            // DiBg is shown only after level 6.
            DiBg.gameObject.SetActive(gameData.currentLV > 6);
            isPlaying = true;
        });
        for (int i = 0; i < AllSphere.Count; i++)
        { 
            // Each ball is pushed in a random upward direction, with x from -3 to 3 and y from 3
            // to 8 before normalizing, and a strength of 4000 to 4499. This push runs as soon as
            // the tweens start, without waiting for them.
            AllSphere[i].GetComponent<JellySprite>().AddForce(new Vector3(Random.Range(-3.0f, 3.0f), Random.Range(3.0f, 8.0f), 0).normalized * Random.Range(4000, 4500));
        }
    }
}
