/*
 * Plays a short group animation over this object's children. Awake records each child's starting
 * local position. Fly resets the children to those positions and drops the parent from two units
 * above pos1 onto pos1. A coroutine then sends each child to pos2 in turn and hides it when it
 * arrives. OnEnable returns the object to the "UIPool" pool after DelayTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using PathologicalGames;

public class HD_FlyCtrl : MonoBehaviour {

	public float DelayTime = 2f;//销毁时间

	private List<Vector3> vector3s = new List<Vector3>();

	Vector3 posEnd;

	void Awake()
	{
		/* 初始化位置 为初始位置
		 * 在物体表里面按顺序初始化
		*/
		for (int i = 0; i < transform.childCount; i++)
		{
			vector3s.Add (transform.GetChild(i).transform.localPosition);
		}
	}
	
	void OnEnable () {
		CancelInvoke ();
		Invoke ("Recycle",DelayTime);

	}

	public void Fly(Vector3 pos1, Vector3 pos2)
	{
		//初始化小鸟们
		transform.position = pos1 + Vector3.up * 2f;//居上面表示突然从上面飞下来
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild (i).transform.localScale = Vector3.one;
			// vector3s is matched to children by index, so children added after Awake have no
			// stored position and would go past the end of the list.
			transform.GetChild (i).transform.localPosition = vector3s [i];
		}
		posEnd = pos2;

		//飞过去pos1
		transform.DOMove (pos1, 0.3f).SetEase(Ease.OutCubic).OnComplete(()=>{
			StartCoroutine("__Fly");
		});
	}

	IEnumerator __Fly()
	{
		for (int i = 0; i < transform.childCount; i++) {
			Transform hd = transform.GetChild (i);
			hd.DOMove (posEnd, 0.5f).OnComplete(()=>{
				//hd单独飞走
				hd.localScale = Vector3.zero;
			});
			// Children start 0.15 s apart, so their 0.5 s moves overlap.
			yield return new WaitForSeconds (0.15f);
		}
	}

	void Recycle()
	{
		PoolManager.Pools ["UIPool"].Despawn (transform);
	}

	void OnDisable()
	{
		StopAllCoroutines ();
		CancelInvoke ();
	}
}
