/*
 * Controls one ball. It keeps the ball's level and drop limit, and it blinks by swapping open and
 * closed materials on random timers. It registers itself in GameCtrl.AllSphere once dropped and
 * removes itself when destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class SphereCtrl : MonoBehaviour
{

    public int Lv = 1;
    public float MoveDic;
    public bool isNew;

    int rota=1;
    bool isMove;
    bool isOpen=true;

    float timer;
    float jianGe;

    private MeshRenderer meshRenderer;
    private Material material_Open;
    private Material material_Close;

    private void Start()
    {
        meshRenderer = GetComponent<MeshRenderer>();

        material_Open = Resources.Load<Material>("Material/Open/Open_" + Lv);
        material_Close = Resources.Load<Material>("Material/Close/Close_" + Lv);


        // The open look is copied into the renderer's own first material instance before any swap
        // happens.
        GetComponent<MeshRenderer>().materials[0].CopyPropertiesFromMaterial(material_Open);


        jianGe = Random.Range(1.0f, 1.6f);


    }
    public void MoveSelf()
    {
        isMove = true;
        rota = -1;
        // Random.Range(1, 3) returns 1 or 2, so rota is 1 or -1 with equal odds.
        if (Random.Range(1,3)==1)
        { 
            rota = 1;
        } 
        transform.position = new Vector3(0, 75, 0);
     }
    /// <summary>
    /// 放下球：停止移动，添加刚体并加入场上列表
    /// </summary>
    public void NoMoveSelf()
    {
        isMove = false;
        isNew = true;
        gameObject.GetComponent<UnityJellySprite>().AddRigid();
        GameCtrl.Instance.AllSphere.Add(this.gameObject);
    }
    private void Update()
    {
        timer += Time.deltaTime;

        // The open state lasts 1.0 to 1.6 s and the closed state 0.2 to 0.5 s, and each interval
        // is rolled again at every swap.
        if (timer>=jianGe)
        {
            timer = 0;
            if (isOpen == true)
            {
                meshRenderer.material = material_Close;
                isOpen = false;

                jianGe = Random.Range(0.2f, 0.5f);
            }
            else
            {
                meshRenderer.material = material_Open;
                isOpen = true;

                jianGe = Random.Range(1.0f, 1.6f);

            }    
           
        } 
    } 
    private void OnDestroy()
    {
        // Removing the ball here keeps AllSphere free of destroyed entries for SavePos, Revive and
        // the other loops.
        GameCtrl.Instance.AllSphere.Remove(this.gameObject);
    }
}
