/*
 * A button that fires its linked trap when the player walks in. isAttack locks the button for 3 s
 * after it fires.
 */
using DG.Tweening;
using UnityEngine;

public class XR_XianJingBtnCol : MonoBehaviour
{
    public XianJing currentType;

    public GameObject xianJing;

    bool isAttack;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player"){
            if (!isAttack){
                // The lock is set before the switch, so other colliders from the player that enter
                // in the same moment do not fire the trap again.
                isAttack = true;

                switch (currentType){
                    case XianJing.Quantao:
                        xianJing.GetComponent<XR_XianJingCol>().isAttack = true;
                        xianJing.GetComponent<Animator>().Play("quantao",0,0);
                        break;
                    // The rock trap hides child 1 and has child 3 start its own reset through
                    // HuiShou.
                    case XianJing.Shitou:
                        xianJing.GetComponent<XR_XianJingCol>().isAttack = true;
                        xianJing.transform.GetChild(1).gameObject.SetActive(false);
                        xianJing.transform.GetChild(3).GetComponent<XR_LuoShiCol>().HuiShou();
                        break;
                    case XianJing.Tanchuang:
                        // The player's collider may be on a child object, so XR_NewPlayerCol is
                        // looked up on the parent when it is not found on the collider.
                        if (other.GetComponent<XR_NewPlayerCol>() != null)
                        {
                            other.GetComponent<XR_NewPlayerCol>().CameraLaShen();
                        }
                        else
                        {
                            other.transform.parent.GetComponent<XR_NewPlayerCol>().CameraLaShen();
                        }
                      
                        // Child 1 is made solid so the board can push, and its HuiShou turns it
                        // back into a trigger after one second.
                        xianJing.transform.GetChild(1).GetComponent<BoxCollider>().isTrigger = false;
                        xianJing.GetComponent<XR_XianJingCol>().isAttack = true;
                        xianJing.GetComponent<Animator>().Play("b",0,0);
                        xianJing.transform.GetChild(1).GetComponent<XR_TanChuangCol>().HuiShou();
                        break;
                    default:
                        break;
                }
                Invoke("ResetAttack", 3);
            }
        }
    }

    void ResetAttack()
    {
        isAttack = false;
    }
}
