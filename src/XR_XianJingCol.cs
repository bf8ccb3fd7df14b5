using DG.Tweening;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Trap body that hurts enemies staying in its trigger while isAttack is set; the first enemy found
/// clears isAttack, so one press gives one burst.
/// </summary>
public class XR_XianJingCol : MonoBehaviour
{
    public XianJing type;
    public bool isAttack;
    Collider[] colliders;
    private void OnEnable()
    {
        isAttack = false;
    }

    private void OnTriggerStay(Collider other)
    {
        // OnTriggerStay runs every physics step, so the flag is cleared at once and the burst
        // runs once for the press.
        if (other.CompareTag("Enemy") && isAttack){
            isAttack = false;
            switch (type){
                case XianJing.Quantao:
                    other.GetComponent<EnemyCol>().BeAttack(2.2f);

                    // Child 2 is the ring's swing point; enemies within 5 units of it are pushed
                    // along its negative right axis.
                    colliders = Physics.OverlapSphere(transform.GetChild(2).position,5);
                    foreach (var item in colliders){
                        if (item.CompareTag("Enemy")){
                            item.GetComponent<EnemyCol>().BeAttack(2.2f);
                            item.GetComponent<Rigidbody>().AddForce(transform.GetChild(2).right * -50,ForceMode.VelocityChange);
                        }
                    }
                    Invoke("ResetAttack", 0.3f);
                    break;
                case XianJing.Shitou:
                    colliders = Physics.OverlapSphere(transform.position, 15);
                    foreach (var item in colliders){
                        if (item.CompareTag("Enemy") && item.GetComponent<EnemyCol>().currentStatus != EnemyStatus.death){
                            // Rock stun: pathfinding is switched off and living enemies within 15
                            // units are marked attacked; UpdateEnemy restores them after 2 s.
                            item.GetComponent<NavMeshAgent>().enabled = false;
                            item.GetComponent<EnemyCol>().currentStatus = EnemyStatus.attacked;
                        }
                    }
                    Invoke("ResetAttack", 3);
                    Invoke("UpdateEnemy", 2);
                    break;
                case XianJing.Tanchuang:
                    colliders = Physics.OverlapSphere(transform.GetChild(1).position, 10);
                    foreach (var item in colliders){
                        if (item.CompareTag("Enemy")){
                            item.GetComponent<EnemyCol>().BeAttack(2.2f);
                            item.GetComponent<Rigidbody>().AddForce(transform.GetChild(1).right * -3,ForceMode.VelocityChange);
                        }
                    }
                    Invoke("ResetAttack", 1);
                    break;
                default:
                    break;
            }
        }
    }
    void UpdateEnemy()
    {
        // Re-enables exactly the enemies from the last overlap, stored in colliders; another
        // overlap before this runs replaces that list. Dead enemies stay dead.
        foreach (var item in colliders){
            if (item.CompareTag("Enemy")){
                item.GetComponent<NavMeshAgent>().enabled = true;
                if (item.GetComponent<EnemyCol>().currentStatus != EnemyStatus.death)
                {
                    item.GetComponent<EnemyCol>().currentStatus = EnemyStatus.walk;
                }
            }
        }
    }

    void ResetAttack()
    {
        isAttack = false;
    }
}
