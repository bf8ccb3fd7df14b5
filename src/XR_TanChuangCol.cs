/*
 * HuiShou turns the BoxCollider back into a trigger and clears isAttack one second later; each
 * enable also clears isAttack.
 */
using DG.Tweening;
using UnityEngine;

public class XR_TanChuangCol : MonoBehaviour
{
    public bool isAttack;
    private void OnEnable()
    {
        isAttack = false;
    }

    private void OnCollisionStay(Collision collision)
    {
    }

    public void HuiShou()
    {
        Invoke("RestoreTrigger", 1);
    }

    void RestoreTrigger()
    {
        GetComponent<BoxCollider>().isTrigger = true;
        isAttack = false;
    }
}
