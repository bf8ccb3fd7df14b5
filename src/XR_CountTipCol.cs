/*
 * On each enable a pooled UI tip rises 200 units from y = 500 over 0.7 s and then despawns itself
 * to UIPool; SetUpdate(true) lets it run even while time is paused.
 */
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

public class XR_CountTipCol : MonoBehaviour
{
    Tweener tweener;
    private void OnEnable()
    {
        transform.localPosition = new Vector3(0, 500, 0);
        tweener = transform.DOLocalMoveY(transform.localPosition.y + 200, 0.7f).SetEase(Ease.OutCirc).OnComplete(() =>{
            PoolManager.Pools["UIPool"].Despawn(transform);           
        });
        tweener.SetUpdate(true);
    }
}
