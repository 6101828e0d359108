/*
 * Hides its object 0.8 seconds after each enable, and disabling it sooner cancels the pending
 * hide.
 */
using UnityEngine;

public class LianJiCtrl : MonoBehaviour
{
    private void OnEnable()
    {
        Invoke("YinCang", 0.8f);
    }

    void YinCang()
    {
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        CancelInvoke();
    }
}
