using PathologicalGames;
using Timers;
using UnityEngine;

/// <summary>
/// Enemy shot: removed when it leaves the camera view or hits the hero. Its loop timer is cleared
/// before each despawn, as EnemyCol does, so a pooled shot does not keep one.
/// </summary>
public class XR_EnemyPaoDanCol : MonoBehaviour
{
	private Timer timer;

	private Vector3 pos;

	private void Start()
	{
	}

	private void OnEnable()
	{
		// Clears leftover motion before EnemyFire applies force, so a reused shot does not carry
		// its old velocity.
		GetComponent<Rigidbody>().Sleep();
		timer = TimersManager.Instance.SetLoopableTimer(this, 1f, delegate
		{
			IsXiangJi();
		});
	}

	private void IsXiangJi()
	{
		// Viewport coordinates run 0 to 1 on screen; anything outside counts as off camera. This
		// is checked once per second.
		pos = Camera.main.WorldToViewportPoint(transform.position);
		if (pos.x < 0f || pos.x > 1f || pos.y < 0f || pos.y > 1f)
		{
			TimersManager.Instance.ClearTimer(timer.Delegate());
			transform.SetParent(PoolManager.Pools["ObjPool"].transform);
			PoolManager.Pools["ObjPool"].Despawn(transform);
		}
	}

	private void Update()
	{
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "Player")
		{
			TimersManager.Instance.ClearTimer(timer.Delegate());
			PoolManager.Pools["ObjPool"].Despawn(transform);
		}
		else if (other.tag == "P")
		{
			TimersManager.Instance.ClearTimer(timer.Delegate());
			PoolManager.Pools["ObjPool"].Despawn(transform);
			other.transform.parent.GetComponent<XR_NewPlayerCol>().EnemyPaoDanAttack(transform.position);
		}
	}
}
