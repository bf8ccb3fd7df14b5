/*
 * Controls a pooled cannon shell. When enabled, it sleeps its Rigidbody and starts a looping 1 s
 * timer that despawns the shell once it leaves the camera viewport; OnDisable clears that timer.
 * On touching an enemy, it spawns an explosion effect, damages and pushes every enemy within 9
 * units, then returns itself to the pool.
 */
using DG.Tweening;
using PathologicalGames;
using Timers;
using UnityEngine;

public class XR_PaoDanCol : MonoBehaviour
{
    private Timer timer;
    private Vector3 pos;
    private Collider[] colliders;
    private Transform BoomTX;
    private void Start()
    {
        
    }
    private void OnEnable()
    {
        // Clears velocity left over from an earlier use before the shooter adds force.
        GetComponent<Rigidbody>().Sleep();
        timer = MonoSingleton<TimersManager>.Instance.SetLoopableTimer(this, 1f, () => {
            IsXiangJi();
        });
    }
    private void IsXiangJi()
    {
        pos = Camera.main.WorldToViewportPoint(transform.position);
        // Viewport coordinates outside 0..1 on either axis mean the shell is off screen.
        if(pos.x<0||pos.x>1||pos.y<0||pos.y>1)
        {
            print("超出屏幕wai");
            this.transform.SetParent(PoolManager.Pools["ObjPool"].transform);
            PoolManager.Pools["ObjPool"].Despawn(this.transform);
        }

    }
    //碰撞
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag=="Enemy")
        {
            BoomTX = PoolManager.Pools["ObjPool"].Spawn("Boom");
            BoomTX.transform.position = transform.position;
            colliders = Physics.OverlapSphere(transform.position, 9);
            int force = 0;
            // More than 20 colliders of any tag within 9 units raises the impulse from 100 to 150;
            // AddExplosionForce uses radius 8 with no upward modifier.
            if (colliders.Length > 20)
            {
                force = 150;
            }
            else
            {
                force = 100;
            }

            foreach(var a in colliders)
            {
                if(a.tag=="Enemy")
                {
                    a.GetComponent<EnemyCol>().BeAttack(2.2f);
                    a.GetComponent<Rigidbody>().AddExplosionForce(force, transform.position, 8,0, ForceMode.Impulse);
                }
            }
            transform.SetParent(PoolManager.Pools["ObjPool"].transform);
            PoolManager.Pools["ObjPool"].Despawn(this.transform);
        }
    }
    private void OnDisable()
    {
        MonoSingleton<TimersManager>.Instance.ClearTimer(timer.Delegate());
    }
}
