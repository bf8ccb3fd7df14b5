/*
 * When it hits an Enemy-tagged body, the enemy is put into its attacked state and pushed 200
 * units/s along this object's negative x axis, regardless of mass. HuiShou deactivates it ten
 * seconds later.
 */
using UnityEngine;

public class XR_LuoShiCol : MonoBehaviour
{
	public bool isTrue;

	private void Start()
	{
		isTrue = false;
	}

	private void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.CompareTag("Enemy"))
		{
			collision.gameObject.GetComponent<EnemyCol>().BeAttack();
			collision.gameObject.GetComponent<Rigidbody>().AddForce(transform.right * -200f, ForceMode.VelocityChange);
		}
	}

	public void HuiShou()
	{
		Invoke("ResetShiTou", 10f);
	}

	private void ResetShiTou()
	{
		gameObject.SetActive(false);
	}

	private void UpdatePos()
	{
		GetComponent<Collider>().isTrigger = true;
		isTrue = true;
	}

	private void UpdateInfo()
	{
	}
}
