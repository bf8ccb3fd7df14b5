/*
 * Runs one pooled enemy. On each enable it resets to idle and starts a one-second loop timer;
 * while the game is playing, that timer moves the enemy between idle and walk by its distance to
 * the player and steers the NavMeshAgent toward them. Player collisions put it into the attacked
 * state, and two chained Invokes (EnemyToWalk, then ZhanLi) return it to walk unless it has died.
 * Falling below y -0.3 calls EnemyDie, which updates combo, score and a counter capped at 40 on
 * the shared XR_GameCol and XR_GamePanel singletons. It then removes the enemy from its wave list,
 * which can spawn later formations or open the exit, and despawns it to the pool 2.1 s later.
 */
using DG.Tweening;
using PathologicalGames;
using Timers;
using UnityEngine;
using UnityEngine.AI;

public class EnemyCol : MonoBehaviour
{
	/// <summary>
	/// Read in InitEnemyInfo: enemy3 gets agent speed 7 and enemy4 starts firing.
	/// </summary>
	public EnemyKind enemyKind;

	public EnemyStatus currentStatus;

	/// <summary>
	/// Picks which of enemys1, enemys2 or enemys3 EnemyDie removes this enemy from on levels above
	/// 10; at level 10 or below enemys1 is always used.
	/// </summary>
	public int Pishu;

	private GameObject player;

	private Animator anima;

	private NavMeshAgent agent;

	private float distance;

	private Timer timer;

	private Transform enemyPaoDan;

	/// <summary>
	/// Set by BeAttack and starts at 0; only OnCollisionEnter checks the one-second gap,
	/// OnCollisionStay does not.
	/// </summary>
	private float lastHitTime;

	private void Start()
	{
	}

	private void OnEnable()
	{
		// Fetched on every enable because pooled instances are re-enabled; InitEnemyInfo needs
		// agent already assigned.
		anima = GetComponent<Animator>();
		agent = GetComponent<NavMeshAgent>();
		InitEnemyInfo();
		// A new timer is made on each enable and cleared in DesEnemy. The player is re-read on
		// every tick because ChangePlayer can replace that object.
		timer = TimersManager.Instance.SetLoopableTimer(gameObject, 1f, delegate
		{
			if (XR_GameCol.Instance.isPlaying)
			{
				player = XR_GameCol.Instance.Player;
				switch (currentStatus)
				{
				case EnemyStatus.idle:
					// Distance is measured on each tick, idle or walking; a walking enemy more than
					// 40 away goes idle again.
					distance = Vector3.Distance(player.transform.position, transform.position);
					// For example, at distance 35 the enemy starts walking; at 45 it stays idle
					// and its agent stays disabled.
					if (distance <= 40f)
					{
						anima.SetBool("isMove", true);
						currentStatus = EnemyStatus.walk;
						agent.enabled = true;
					}
					break;
				case EnemyStatus.walk:
					distance = Vector3.Distance(player.transform.position, transform.position);
					// SetDestination is only called when the agent is on the NavMesh; idle enemies
					// keep the agent disabled.
					if (agent.isOnNavMesh)
					{
						agent.SetDestination(player.transform.position);
					}
					if (distance > 40f)
					{
						anima.SetBool("isMove", false);
						currentStatus = EnemyStatus.idle;
						agent.enabled = false;
					}
					else
					{
						anima.SetBool("isMove", true);
						agent.enabled = true;
					}
					break;
				}
			}
		});
	}

	private void Update()
	{
		// EnemyDie sets the death status first, so this fires once per fall.
		if (transform.position.y < -0.3f && currentStatus != EnemyStatus.death)
		{
			EnemyDie();
		}
	}

	public void InitEnemyInfo()
	{
		// Runs on every spawn. Sleep stops leftover Rigidbody motion from the last use.
		currentStatus = EnemyStatus.idle;
		agent.enabled = false;
		GetComponent<Rigidbody>().Sleep();
		if (enemyKind == EnemyKind.enemy3)
		{
			agent.speed = 7f;
		}
		else if (enemyKind == EnemyKind.enemy4)
		{
			// First shot after 2 s, then every 3 s; OnDisable cancels it so a re-enabled enemy
			// does not stack a second repeat.
			InvokeRepeating("EnemyFire", 2f, 3f);
		}
	}

	private void EnemyFire()
	{
		// Only walking enemies shoot; idle, attacked or dead ones skip the tick.
		if (XR_GameCol.Instance.isPlaying && currentStatus == EnemyStatus.walk)
		{
			enemyPaoDan = PoolManager.Pools["ObjPool"].Spawn("EnemyPaoDan");
			enemyPaoDan.SetParent(XR_GameCol.Instance.Player.transform.parent);
			// Spawned 1 unit ahead and 1.5 up, then aimed at the player plus the same 1.5 offset,
			// so the force of 400 along its forward points at the player's chest height.
			enemyPaoDan.position = transform.position + transform.forward * 1f;
			enemyPaoDan.position += new Vector3(0f, 1.5f, 0f);
			enemyPaoDan.LookAt(XR_GameCol.Instance.Player.transform.position + new Vector3(0f, 1.5f, 0f));
			enemyPaoDan.GetComponent<Rigidbody>().AddForce(enemyPaoDan.transform.forward * 400f);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag == "P")
		{
			// The collider tagged "P" sits on a child of the object that carries XR_NewPlayerCol.
			other.transform.parent.GetComponent<XR_NewPlayerCol>().ChangeTumble(gameObject);
		}
	}

	private void OnCollisionEnter(Collision collision)
	{
		// Attacked and death states are excluded, so a second hit during recovery does not restart
		// the delay.
		if (Time.time - lastHitTime > 1f && collision.transform.tag == "Player" && (currentStatus == EnemyStatus.walk || currentStatus == EnemyStatus.idle))
		{
			BeAttack();
		}
	}

	private void OnCollisionStay(Collision collision)
	{
		if (collision.transform.tag == "Player" && (currentStatus == EnemyStatus.walk || currentStatus == EnemyStatus.idle))
		{
			BeAttack();
		}
	}

	/// <summary>
	/// Default recovery takes 2.2 s until EnemyToWalk, then 1 s more until ZhanLi sets walk, 3.2 s
	/// in total.
	/// </summary>
	public void BeAttack(float delay = 2.2f)
	{
		agent.enabled = false;
		anima.SetBool("isAttackedByMove", true);
		currentStatus = EnemyStatus.attacked;
		Invoke("EnemyToWalk", delay);
		lastHitTime = Time.time;
	}

	private void OnCollisionExit(Collision collision)
	{
	}

	public void EnemyDie()
	{
		currentStatus = EnemyStatus.death;
		agent.enabled = false;
		if (XR_GameCol.Instance.isPlaying)
		{
			// lastTime is shared by all enemies. A kill within 1 s of the previous one raises
			// comboCount; otherwise it resets to 1. For example, three kills 0.5 s apart add 1 + 2
			// + 3 = 6 to the score.
			if (Time.time - XR_GameCol.Instance.lastTime > 1f)
			{
				XR_GamePanel.Instance.comboCount = 1;
				XR_GamePanel.Instance.ShowCountTip();
			}
			else
			{
				XR_GamePanel.Instance.comboCount++;
				XR_GamePanel.Instance.ShowCountTip();
				XR_GamePanel.Instance.ShowLianJiTip();
			}
			XR_GameCol.Instance.lastTime = Time.time;
			XR_GamePanel.Instance.currentScore += XR_GamePanel.Instance.comboCount;
			XR_GamePanel.Instance.CalculateScore();
			// Only the kill that takes the counter from 39 to 40 spawns the effect; later kills
			// are clamped back to 40. The bar's y scale is value/40, so 10 kills give 0.25.
			XR_GameCol.Instance.XuLiValue++;
			if (XR_GameCol.Instance.XuLiValue == 40)
			{
				AudioManager.Instance.PlaySound(4);
				Transform maxTX = PoolManager.Pools["ObjPool"].Spawn("MaxNuQiTX");
				maxTX.SetParent(XR_GameCol.Instance.Player.transform.GetChild(0));
				maxTX.localPosition = new Vector3(0f, 0.5f, 0.4f);
				maxTX.localRotation = Quaternion.Euler(new Vector3(-90f, 0f, 0f));
				XR_GameCol.Instance.Player.GetComponent<XR_NewPlayerCol>().MaxTX = maxTX.gameObject;
			}
			else if (XR_GameCol.Instance.XuLiValue > 40)
			{
				XR_GameCol.Instance.XuLiValue = 40;
			}
			XR_GameCol.Instance.Player.GetComponent<XR_NewPlayerCol>().NuQiPao.SetActive(true);
			XR_GameCol.Instance.Player.GetComponent<XR_NewPlayerCol>().NuQiPao.transform.localScale = new Vector3(1f, XR_GameCol.Instance.XuLiValue / 40f, 1f);
		}
		// At level 10 every enemy counts toward enemys1. Because this branch comes first, the
		// isBigLV branch only runs for levels 13, 16, 19 and so on.
		if (Singleton<XR_DataManager>.Instance.data.currentLv <= 10)
		{
			// PassArea is hidden on each kill and shown again only when the list empties. The
			// arrow is placed 3.7 up and 2 back from PassArea, and its reference is kept in
			// XR_GameCol.Arrow.
			XR_GameCol.Instance.PassArea.SetActive(false);
			XR_GameCol.Instance.enemys1.Remove(gameObject);
			if (XR_GameCol.Instance.enemys1.Count == 0)
			{
				XR_GameCol.Instance.PassArea.SetActive(true);
				foreach (Transform goldItem in XR_GameCol.Instance.Gold1.transform)
				{
					goldItem.gameObject.SetActive(true);
				}
				XR_GamePanel.Instance.OpenClearTip();
				GameObject arrow = Resources.Load<GameObject>("Prefabs/Game/Arrow_Point_Anim");
				arrow = Object.Instantiate(arrow, XR_GameCol.Instance.PassArea.transform.position + new Vector3(0f, 3.7f, -2f), Quaternion.identity);
				XR_GameCol.Instance.Arrow = arrow;
			}
		}
		else if (XR_GameCol.Instance.isBigLV)
		{
			// Clearing enemys1 spawns the BoShu2 formations, clearing enemys2 spawns the BoShu3
			// ones, and clearing enemys3 shows PassArea and the Gold1 items.
			switch (Pishu)
			{
			case 1:
				XR_GameCol.Instance.PassArea.SetActive(false);
				XR_GameCol.Instance.enemys1.Remove(gameObject);
				if (XR_GameCol.Instance.enemys1.Count == 0)
				{
					XR_GameCol.Instance.PassArea.SetActive(true);
					foreach (Transform goldItem in XR_GameCol.Instance.Gold1.transform)
					{
						goldItem.gameObject.SetActive(true);
					}
					foreach (GameObject boShuObj in XR_GameCol.Instance.BoShu2)
					{
						boShuObj.GetComponent<XR_ZhenXingCol>().CreateEnemy();
					}
				}
				break;
			case 2:
			{
				XR_GameCol.Instance.enemys2.Remove(gameObject);
				if (XR_GameCol.Instance.enemys2.Count != 0)
				{
					break;
				}
				foreach (GameObject boShuObj in XR_GameCol.Instance.BoShu3)
				{
					if (boShuObj.GetComponent<XR_ZhenXingCol>())
					{
						boShuObj.GetComponent<XR_ZhenXingCol>().CreateEnemy();
					}
				}
				break;
			}
			case 3:
				XR_GameCol.Instance.enemys3.Remove(gameObject);
				if (XR_GameCol.Instance.enemys3.Count == 0)
				{
					XR_GameCol.Instance.PassArea.SetActive(true);
					foreach (Transform goldItem in XR_GameCol.Instance.Gold1.transform)
					{
						goldItem.gameObject.SetActive(true);
					}
				}
				break;
			}
		}
		else
		{
			// PassArea is shown on every kill here; each list, when cleared, reveals its own gold
			// group, and only lists 1 and 2 open the clear tip.
			XR_GameCol.Instance.PassArea.SetActive(true);
			switch (Pishu)
			{
			case 1:
				XR_GameCol.Instance.enemys1.Remove(gameObject);
				if (XR_GameCol.Instance.enemys1.Count == 0)
				{
					XR_GamePanel.Instance.OpenClearTip();
					foreach (Transform goldItem in XR_GameCol.Instance.Gold1.transform)
					{
						goldItem.gameObject.SetActive(true);
					}
				}
				break;
			case 2:
				XR_GameCol.Instance.enemys2.Remove(gameObject);
				if (XR_GameCol.Instance.enemys2.Count == 0)
				{
					XR_GamePanel.Instance.OpenClearTip();
					foreach (Transform goldItem in XR_GameCol.Instance.Gold2.transform)
					{
						goldItem.gameObject.SetActive(true);
					}
				}
				break;
			case 3:
				XR_GameCol.Instance.enemys3.Remove(gameObject);
				if (XR_GameCol.Instance.enemys3.Count == 0)
				{
					foreach (Transform goldItem in XR_GameCol.Instance.Gold3.transform)
					{
						goldItem.gameObject.SetActive(true);
					}
				}
				break;
			}
		}
		// The status is already death, so timer ticks do nothing during this wait.
		Invoke("DesEnemy", 2.1f);
	}

	private void DesEnemy()
	{
		// The timer is cleared before despawn so the pooled instance stops ticking; OnEnable
		// creates a fresh one.
		TimersManager.Instance.ClearTimer(timer.Delegate());
		transform.SetParent(PoolManager.Pools["ObjPool"].transform);
		PoolManager.Pools["ObjPool"].Despawn(transform);
	}

	private void EnemyToWalk()
	{
		// Both recovery steps check for death, so an enemy killed while attacked stays dead.
		if (currentStatus != EnemyStatus.death)
		{
			anima.SetBool("isAttackedByMove", false);
			Invoke("ZhanLi", 1f);
		}
	}

	private void ZhanLi()
	{
		if (currentStatus != EnemyStatus.death)
		{
			agent.enabled = true;
			currentStatus = EnemyStatus.walk;
		}
	}

	private void OnDisable()
	{
		CancelInvoke("EnemyFire");
	}
}
