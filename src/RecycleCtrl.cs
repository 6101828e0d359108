/*
 * Despawns its object into the "ObjPool" pool DelayTime seconds after each enable.
 */
using PathologicalGames;
using UnityEngine;

public class RecycleCtrl : MonoBehaviour
{
    public float DelayTime = 2f;

    private void OnEnable()
    {
        // Clears any earlier timer, so each enable restarts the full delay.
        CancelInvoke();
        Invoke("Recycle", DelayTime);
    }

    void Recycle()
    {
        PoolManager.Pools["ObjPool"].Despawn(transform);
    }

    private void OnDisable()
    {
        CancelInvoke();
    }
}
