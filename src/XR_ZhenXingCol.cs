/*
 * Spawns one pooled enemy per child transform of this object. Each enemy uses the pool prefab
 * named after ZhenKind, stands at the child's position facing 180 degrees, and is parented next to
 * the player. Each enemy gets a wave number from 1 to 3, is added to the matching enemys list, and
 * increases XR_MainPanel.enemyCount.
 */
using PathologicalGames;
using UnityEngine;

public class XR_ZhenXingCol : MonoBehaviour
{
    public PiShu piShu;
    public Zhen ZhenKind;
    Transform enemy;
    void Start()
    {
    }

    public void CreateEnemy(){
        // On big levels the wave comes from this object's tag, which must be BoShu_1, BoShu_2 or
        // BoShu_3. On other levels it comes from piShu.
        if (MonoSingleton<XR_GameCol>.Instance.isBigLV)
        {
            for (int k = 0; k < transform.childCount; k++)
            {
                // ZhenKind's enum name must match a prefab name in ObjPool.
                enemy = PoolManager.Pools["ObjPool"].Spawn(ZhenKind.ToString());
                enemy.SetParent(MonoSingleton<XR_GameCol>.Instance.Player.transform.parent);
                enemy.position = transform.GetChild(k).position;
                enemy.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
                enemy.gameObject.SetActive(true);
                // If the tag matches none of the three, the enemy is still spawned and counted,
                // but it gets no wave and joins no list.
                if (tag == "BoShu_1")
                {
                    enemy.GetComponent<EnemyCol>().Pishu = 1;
                    MonoSingleton<XR_GameCol>.Instance.enemys1.Add(enemy.gameObject);

                }
                else if (tag == "BoShu_2")
                {
                    enemy.GetComponent<EnemyCol>().Pishu = 2;
                    MonoSingleton<XR_GameCol>.Instance.enemys2.Add(enemy.gameObject);

                }
                else if (tag == "BoShu_3")
                {
                    enemy.GetComponent<EnemyCol>().Pishu = 3;
                    MonoSingleton<XR_GameCol>.Instance.enemys3.Add(enemy.gameObject);
                }
                // The count goes up once for each child, whether or not a wave was assigned.
                MonoSingleton<XR_MainPanel>.Instance.enemyCount += 1;
            }
            return;
        }

        // This is the same spawn loop, keyed on piShu instead of the tag. diyi, dier and disan map
        // to waves 1, 2 and 3.
        for (int k = 0; k < transform.childCount; k++){
            enemy = PoolManager.Pools["ObjPool"].Spawn(ZhenKind.ToString());
            enemy.SetParent(MonoSingleton<XR_GameCol>.Instance.Player.transform.parent);
            enemy.position = transform.GetChild(k).position;
            enemy.rotation = Quaternion.Euler(new Vector3(0,180,0));
            enemy.gameObject.SetActive(true);
            if (piShu == PiShu.diyi){
                enemy.GetComponent<EnemyCol>().Pishu = 1;
                MonoSingleton<XR_GameCol>.Instance.enemys1.Add(enemy.gameObject);

            }else if (piShu == PiShu.dier){
                enemy.GetComponent<EnemyCol>().Pishu = 2;
                MonoSingleton<XR_GameCol>.Instance.enemys2.Add(enemy.gameObject);

            }
            else if (piShu == PiShu.disan){
                enemy.GetComponent<EnemyCol>().Pishu = 3;
                MonoSingleton<XR_GameCol>.Instance.enemys3.Add(enemy.gameObject);
            }
            MonoSingleton<XR_MainPanel>.Instance.enemyCount += 1;
        }
    }
}
