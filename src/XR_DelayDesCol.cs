/*
 * Returns the object to the ObjPool pool, reparenting it first, one second after each enable.
 */
using PathologicalGames;
using UnityEngine;

public class XR_DelayDesCol : MonoBehaviour
{
	private void OnEnable()
	{
		Invoke("DelayDes", 1f);
	}

	private void DelayDes()
	{
		transform.SetParent(PoolManager.Pools["ObjPool"].transform);
		PoolManager.Pools["ObjPool"].Despawn(transform);
	}
}
