/*
 * Works out how many moneyQuan units an HD opening grants. It uses a ratio fetched once from the
 * server at startup and an ecpm value that callers set before asking. Until a non-zero ratio
 * arrives the amount is random; after that it scales with ecpm.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.Collections;
using UnityEngine.Events;
using welvabex;
using Newtonsoft.Json;
using UnityEngine.Networking;
using GameLoder;
using Jalviro;

public class HD_WithDraw : MonoSingleton<HD_WithDraw>
{
    private static string projectID;
    private static string _url;

    private static float ratio;
    int hdQuanCount;
    int currentHDCount;
   public int ecpm;
    protected override void Init()
    {
       print("sssssssssssss");
        projectID = LyGames.getPrjectId();
        _url = "https://gway.example/game/app_project/ratio/" + projectID;
        // Started by name, so the method must keep the name FirstGetEcpm.
        StartCoroutine("FirstGetEcpm");

    }
    #region 当前需求
    public int GetHDQuanCount(int currentHD)
    {
        currentHDCount = currentHD;
        if (ratio == 0)
        {
            // Random.Range with ints excludes the upper bound, giving 1000 to 1999 or 200 to 299.
            if (currentHDCount < 10000)
            {
                hdQuanCount = UnityEngine.Random.Range(1000, 2000);
            }
            else
            {
                hdQuanCount = UnityEngine.Random.Range(200, 300);
            }
        }
        else
        {
            // Below 50000 the server ratio applies; from 50000 a fixed factor of 0.010 shrinks the
            // reward. E.g. ecpm 40000 with ratio 0.02 gives 800, plus 1000 for a player under 10000
            // gives 1800.
            if (ecpm<50000)
            {
                    hdQuanCount = (int)(ecpm * ratio);
            }
            else 
            {
                hdQuanCount = (int)(ecpm * 0.010f);
            }
           
            if (currentHDCount < 10000)
            {
                hdQuanCount = hdQuanCount + 1000;
            }
            else if (currentHDCount >= 4990000)
            {
                // Balances from 4990000 up get 5 to 10 whatever the ecpm; balances from 10000 to
                // 4989999 get the ecpm amount with no bonus.
                hdQuanCount = UnityEngine.Random.Range(5, 11);
            }

        }
        Debug.Log(ecpm+" __ecpm");
        Debug.Log(ratio + " __ratio");
        return hdQuanCount;
    }
    private IEnumerator FirstGetEcpm()
    {
        UnityWebRequest request = UnityWebRequest.Get(_url);
        yield return request.Send();
        if (request.isNetworkError)
        {
            Debug.Log(request.error);
        }
        else
        {
            ResultObj resultObj = JsonConvert.DeserializeObject<ResultObj>(request.downloadHandler.text);
           UnityEngine.Debug.Log(resultObj.data + "__resultObj.data");

            if (resultObj.data != null)
            {
                // InvariantCulture makes a '.' decimal separator parse the same in any device
                // locale. A network error leaves ratio unchanged.
                ratio = float.Parse(resultObj.data, CultureInfo.InvariantCulture);
            }
            else
            {
                ratio = 0;
            }
        }
    }
    #endregion
    protected override void UnInit()
    {
    }
}

namespace GameLoder
{
    public class ResultObj
    {
        public string data;
    }
}
