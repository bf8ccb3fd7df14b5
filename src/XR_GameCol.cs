/*
 * Singleton that holds the level state EnemyCol reads and writes: the playing flag, the player
 * instance, formation arrays, per-wave enemy lists, gold groups, the pass area, and the last-kill
 * time and counter. Init calls LoadLv. LoadLv resets that state, builds the player from the saved
 * weapon and skin ids under PlayerPos, places the camera, finds objects by tag and spawns the
 * first formations, leaving isPlaying false until StartGame. PassLv and ReviveLv open result
 * panels, sometimes through RedPacketPanelCol. ReviveEnd revives the player and moves them to a
 * spot chosen by level type and AreaIndex.
 */
using lygame;
using System.Collections.Generic;
using UnityEngine;

public class XR_GameCol : MonoSingleton<XR_GameCol>
{
	public bool isPlaying = true;

	public bool isTan;

	public bool isDaZhao;

	public GameObject Player;

	public GameObject[] BoShu1;

	public GameObject[] BoShu2;

	public GameObject[] BoShu3;

	public GameObject[] HBs;

	/// <summary>
	/// EnemyCol removes each dead enemy from its list, and an empty list triggers the next stage;
	/// LoadLv clears all three.
	/// </summary>
	public List<GameObject> enemys1 = new List<GameObject>();

	public List<GameObject> enemys2 = new List<GameObject>();

	public List<GameObject> enemys3 = new List<GameObject>();

	public GameObject Gold1;

	public GameObject Gold2;

	public GameObject Gold3;

	public GameObject PassArea;

	/// <summary>
	/// Used by ReviveEnd on normal levels above 10: 0 means PlayerPos, 1 means Gold1 and 2 means
	/// Gold2; any other value keeps the current position.
	/// </summary>
	public int AreaIndex;

	public int XuLiValue;

	public float lastTime;

	public GameObject Arrow;

	private XR_GameData gameData;

	private Transform playerPos;

	public bool isBigLV;

	private int num;

	protected override void Init()
	{
		LoadLv();
	}

	protected override void UnInit()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.K))
		{
			// K advances the skin id, saves it and rebuilds the player from the new prefab.
			gameData.currentSkinID++;
			Singleton<XR_DataManager>.Instance.SaveByJson();
			ChangePlayer();
		}
	}

	public void LoadLv()
	{
		lastTime = 0f;
		XuLiValue = 0;
		AreaIndex = 0;
		enemys1.Clear();
		enemys2.Clear();
		enemys3.Clear();
		isPlaying = false;
		gameData = Singleton<XR_DataManager>.Instance.data;
		playerPos = GameObject.Find("PlayerPos").transform;
		// For example, weapon 2 with skin id 0 loads "Prefabs/Player/Player_2_1".
		Player = Resources.Load<GameObject>("Prefabs/Player/Player_" + gameData.currentWeaponID + "_" + (gameData.currentSkinID + 1));
		Player = Object.Instantiate(Player, playerPos);
		Player.transform.localPosition = Vector3.zero;
		Player.transform.rotation = Quaternion.identity;
		// The camera sits 29 above and 18 behind the player, pitched about 46.75 degrees down.
		Camera.main.transform.position = Player.transform.position + new Vector3(0f, 29f, -18f);
		Camera.main.transform.rotation = Quaternion.Euler(new Vector3(46.754f, 0f, 0f));
		BoShu1 = GameObject.FindGameObjectsWithTag("BoShu_1");
		Gold1 = GameObject.FindGameObjectWithTag("Gold1");
		// Levels 10, 13, 16 and so on are flagged here. Only these look up BoShu2 and BoShu3; only
		// the others look up Gold2 and Gold3.
		if (gameData.currentLv >= 10 && (gameData.currentLv - 10) % 3 == 0)
		{
			isBigLV = true;
			BoShu2 = GameObject.FindGameObjectsWithTag("BoShu_2");
			BoShu3 = GameObject.FindGameObjectsWithTag("BoShu_3");
		}
		else
		{
			isBigLV = false;
			Gold2 = GameObject.FindGameObjectWithTag("Gold2");
			Gold3 = GameObject.FindGameObjectWithTag("Gold3");
		}
		// Only formations with piShu diyi spawn at load; later waves are spawned when earlier ones
		// are cleared.
		foreach (GameObject boShuObj in BoShu1)
		{
			if (boShuObj.GetComponent<XR_ZhenXingCol>().piShu == PiShu.diyi)
			{
				boShuObj.GetComponent<XR_ZhenXingCol>().CreateEnemy();
			}
		}
		HBs = GameObject.FindGameObjectsWithTag("HB");
		foreach (GameObject hb in HBs)
		{
			// Each HB object is active only while the data flag is set and the ad placement
			// reports ready.
			hb.SetActive(Singleton<XR_DataManager>.Instance.data.isOpenRedPacket && LyAds.isAdReady("hongbao_game"));
		}
	}

	public void ChangePlayer()
	{
		if (Player)
		{
			// Destroy takes effect at frame end, so the old and new players both exist for the
			// rest of this frame.
			Object.Destroy(Player);
		}
		Player = Resources.Load<GameObject>("Prefabs/Player/Player_" + gameData.currentWeaponID + "_" + (gameData.currentSkinID + 1));
		Player = Object.Instantiate(Player, playerPos);
		Player.transform.localPosition = Vector3.zero;
		Player.transform.rotation = Quaternion.identity;
	}

	public void StartGame()
	{
		isPlaying = true;
		Player.GetComponent<XR_NewPlayerCol>().Info();
	}

	public void PassLv()
	{
		Debug.Log("过关");
		AudioManager.Instance.PlaySound(6);
		gameData.currentLv++;
		Singleton<XR_DataManager>.Instance.SaveByJson();
		if (gameData.isOpenRedPacket && LyAds.isAdReady("hongbao_game"))
		{
			RedPacketPanelCol.Instance.ActiveRedPanel(RedTypes.xjRed, XR_MainPanel.Instance.passPanel);
		}
		else
		{
			XR_MainPanel.Instance.passPanel.gameObject.SetActive(true);
		}
	}

	public void ReviveLv()
	{
		Debug.Log("失败");
		AudioManager.Instance.PlaySound(7);
		// Random.Range on ints excludes the maximum, giving 1–100, so num <= 60 picks the red
		// panel about 60% of the time when the other conditions hold.
		num = Random.Range(1, 101);
		if (gameData.isOpenRedPacket && LyAds.isAdReady("hongbao_game") && num <= 60)
		{
			RedPacketPanelCol.Instance.ActiveRedPanel(RedTypes.xyRed, XR_MainPanel.Instance.revivePanel);
		}
		else
		{
			XR_MainPanel.Instance.revivePanel.gameObject.SetActive(true);
		}
	}

	public void ReviveEnd()
	{
		Player.GetComponent<XR_NewPlayerCol>().PlayerRevive();
		// Levels up to 10 and every third level from 10 always respawn at PlayerPos.
		if (gameData.currentLv <= 10)
		{
			Player.transform.position = playerPos.position;
			Player.transform.rotation = Quaternion.identity;
		}
		else if ((gameData.currentLv - 10) % 3 == 0)
		{
			Player.transform.position = playerPos.position;
			Player.transform.rotation = Quaternion.identity;
		}
		else
		{
			switch (AreaIndex)
			{
			case 0:
				Player.transform.position = playerPos.position;
				break;
			case 1:
				Player.transform.position = Gold1.transform.position;
				break;
			case 2:
				Player.transform.position = Gold2.transform.position;
				break;
			}
			Player.transform.rotation = Quaternion.identity;
		}
		isPlaying = true;
	}
}
