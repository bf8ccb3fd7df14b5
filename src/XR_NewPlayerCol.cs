/*
 * Drives the player character. Update reads touch input to turn the player and set MoveSpeed,
 * FixedUpdate moves the Rigidbody forward at that speed, and LateUpdate eases the main camera
 * after the player using the offset captured in Start. A press or release fires an attack after a
 * shared 0.8 s cooldown. The charged (big) variant is chosen only when XR_GameCol's XuLiValue is
 * exactly 40, and WeaponID picks delayed shells, a staff blast or a forward-cone hit. Knockdowns
 * switch to tumble and schedule a return to walk, and Update handles input only in walk state,
 * which Info sets. Trigger contacts handle level pass, wave spawning, coins, weapon growth and a
 * red-packet panel.
 */
using DG.Tweening;
using PathologicalGames;
using System.Collections.Generic;
using Timers;
using UnityEngine;

public class XR_NewPlayerCol : MonoBehaviour
{
    private XR_GameData gameData;
    public PlayerState playerState;
    private Rigidbody rigid;
    public float MoveSpeed;
    /// <summary>
    /// Overwritten in Start with player minus camera position, so any Inspector value is discarded;
    /// LateUpdate keeps the camera near player position minus this vector.
    /// </summary>
    public Vector3 CameraOffset;
    private Animator animator;
    private Animator tongAnimator;
    public Transform FirePos;
    /// <summary>
    /// Ranges 0..3: reset to 0 in Start and raised by Box pickups. It widens the weapon-3 tap cone
    /// and stretches the first child along x.
    /// </summary>
    public int weaponLV;
    /// <summary>
    /// Copied once in Start from gameData; only 1, 2 and 3 have attack branches in LittleAttack and
    /// BigAttack.
    /// </summary>
    public int WeaponID;
    public GameObject NuQiPao;
    public GameObject MaxTX;
    /// <summary>
    /// Screen position of the touch at the last sample; v3Zhong below is the current one. Their
    /// difference drives steering.
    /// </summary>
    private Vector3 v3Chu;
    private Vector3 v3Zhong;
    private Vector3 offset;
    private Quaternion targetRotation;
    private float dragDistance;
    private float lastFireTime;
    private Vector3 tapOffset;
    private Vector3 tapDirection;
    /// <summary>
    /// Becomes true once the finger has moved more than 1 px since the press; until then holding
    /// does not move the player.
    /// </summary>
    private bool isHuaDong;
    private Collider[] colliders;
    /// <summary>
    /// Carries the small/big choice into FaZhangAttack, which Invoke calls without arguments.
    /// </summary>
    private bool isLittle;
    private Transform BangBoom;
    private GameObject paodan;
    private GameObject fireTX;
    private Vector2 screenPoint;
    private Vector3 worldPoint;
    private void Start()
    {
        weaponLV = 0;
        gameData = Singleton<XR_DataManager>.Instance.data;
        rigid = transform.GetComponent<Rigidbody>();
        animator = GetComponent<Animator>();
        // Taken before any movement, so the camera keeps its scene-start framing relative to the
        // player.
        CameraOffset = transform.position - Camera.main.transform.position;
        NuQiPao.SetActive(false);
        WeaponID = gameData.currentWeaponID;
        if (WeaponID == 3)
        {
            // Only weapon 3 fetches this animator from the nested first child; the GunTong methods
            // use it and are reached only when WeaponID is 3.
            tongAnimator = transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Animator>();
        }
    }
    /// <summary>
    /// Enters walk state with zero speed, so the player stands until a drag starts; PlayerRevive
    /// reuses it.
    /// </summary>
    public void Info()
    {
        playerState = PlayerState.walk;
        MoveSpeed = 0;
        animator.SetTrigger("Move");
    }

    private void Update()
    {
        // Input and the fall check run only while playing and walking, so tumble and die states
        // freeze both.
        if(MonoSingleton<XR_GameCol>.Instance.isPlaying && playerState == PlayerState.walk)
        {
            if (playerState == PlayerState.walk)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    isHuaDong = false;

                    // Screen offset from the player's on-screen point to the touch, mapped to the
                    // ground plane (screen x to world x, screen y to world z). A tap 100 px to the
                    // right gives (100, 0, 0) and the player snaps to face +x.
                    tapOffset = Input.mousePosition - Camera.main.WorldToScreenPoint(transform.position);
                    tapDirection = new Vector3(tapOffset.x, 0, tapOffset.y);
                    targetRotation = Quaternion.LookRotation(tapDirection);
                    transform.rotation = targetRotation;

                    MoveSpeed = 0;
                    v3Chu = Input.mousePosition;

                    // Shared 0.8 s cooldown with the release shot; lastFireTime is stamped only
                    // when a shot actually fires.
                    if (Time.time - lastFireTime > 0.8f)
                    {
                        // On press only weapon 1 shoots; the release branch below shoots for every
                        // weapon. After a press shot, a quick release within 0.8 s fails the
                        // cooldown, so one tap fires once.
                        if (gameData.currentWeaponID == 1)
                        {
                            //大炮,需要判断能量值
                            if (MonoSingleton<XR_GameCol>.Instance.XuLiValue == 40)
                            {
                                BigAttack();
                            }
                            else
                            {
                                LittleAttack();
                            }
                            lastFireTime = Time.time;
                        }

                    }
                    //第一关,
                    if (gameData.currentLv == 1)
                    {
                        MonoSingleton<XR_GamePanel>.Instance.OpenLeadTip();
                    }

                }
                if (Input.GetMouseButton(0))
                {
                    //点击说明
                    v3Zhong = Input.mousePosition;
                    // The vertical screen delta becomes the z component so LookRotation turns the
                    // player in the ground plane.
                    offset = v3Zhong - v3Chu;
                    offset = new Vector3(offset.x, 0, offset.y);
                    dragDistance = Vector3.Distance(v3Zhong, v3Chu);
                    // The reference point and target rotation refresh only on even frames, so
                    // offset and dragDistance span up to two frames of motion. A zero offset keeps
                    // the previous target, because LookRotation of a zero vector has no direction.
                    if (Time.frameCount % 2 == 0)
                    {
                        if (offset == Vector3.zero)
                        {

                        }
                        else
                        {
                            targetRotation = Quaternion.LookRotation(offset);
                        }
                        v3Chu = v3Zhong;
                    }
                    // Turns 12% of the remaining angle per frame, and only when the finger moved
                    // more than 5 px since the last sample; 3 px of jitter leaves the heading
                    // alone.
                    if (dragDistance > 5)
                    {
                        transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, 0.12f);
                    }

                    // isHuaDong is cleared only on the next press, so once set, the speed stays 6
                    // even while the finger rests.
                    if (dragDistance > 1)
                    {
                        isHuaDong = true;
                    }
                    MoveSpeed = 6;
                    if (!isHuaDong)
                    {
                        MoveSpeed = 0;
                    }
                }
                if (Input.GetMouseButtonUp(0))
                {
                    // Release always stops the player, whether or not a shot fires.
                    MoveSpeed = 0;

                    if (Time.time - lastFireTime > 0.8f)
                    {
                        if (MonoSingleton<XR_GameCol>.Instance.XuLiValue == 40)
                        {
                            BigAttack();
                        }
                        else
                        {
                            LittleAttack();
                        }
                        lastFireTime = Time.time;

                    }
                    //第一关,
                    if (gameData.currentLv == 1)
                    {
                        MonoSingleton<XR_GamePanel>.Instance.CloseLeadTip();
                    }
                }
            }
            else
            {
                MoveSpeed = 0;
            }


            // Dropping below y = -0.7, such as off the ground, counts as death.
            if (transform.position.y < -0.7f && MonoSingleton<XR_GameCol>.Instance.isPlaying)
            {
                print(" wanjia siwang " + transform.position.y);
                PlayerDie();
            }
        }
        

    }

    private void FixedUpdate()
    {
        if(MonoSingleton<XR_GameCol>.Instance.isPlaying)
        {
            // Moves along the current facing each physics step. At MoveSpeed 6 and a 0.02 s step,
            // the player advances 0.12 units.
            rigid.MovePosition(transform.position + transform.forward * MoveSpeed * Time.deltaTime);

        }
    }
    private void LateUpdate()
    {
        // Following pauses while isDaZhao is set so the CameraLaShen tween is not pulled back;
        // afterwards the camera closes 5% of the gap each frame.
        if (MonoSingleton<XR_GameCol>.Instance.isPlaying&&!MonoSingleton<XR_GameCol>.Instance.isDaZhao)
        {
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, transform.position - CameraOffset, 0.05f);
        }

    }
    /// <summary>
    /// Weapons 1 and 2 trigger the Fire animation and run the hit 0.3 s later through Invoke;
    /// weapon 3 hits at once.
    /// </summary>
    private void LittleAttack()
    {
        if (WeaponID == 1)//炮筒
        {
            animator.SetTrigger("Fire");
            Invoke("CreateLittlePaoTan", 0.3f);
        }
        else if(WeaponID == 2)//法杖
        {
            animator.SetTrigger("Fire");
            isLittle = true;
            Invoke("FaZhangAttack", 0.3f);
        }
        else if(WeaponID == 3)//金刚炮
        {
            GunTongLittleAttack();
        }
        
    }
    /// <summary>
    /// Weapon 1 clears XuLiValue here; weapons 2 and 3 clear it inside FaZhangAttack and
    /// GunTongBigAttack. MaxTX is then parented to the pool and despawned for every weapon.
    /// </summary>
    private void BigAttack()
    {
        if (WeaponID == 1)//炮筒
        {
            MonoSingleton<XR_GameCol>.Instance.XuLiValue = 0;
            animator.SetTrigger("Fire");
            Invoke("CreateBigPaoTan", 0.3f);
        }
        else if (WeaponID == 2)//法杖
        {
            animator.SetTrigger("Fire");
            isLittle = false;
            Invoke("FaZhangAttack", 0.3f);
        }
        else if (WeaponID == 3)//金刚炮
        {
            GunTongBigAttack();
        }
        MaxTX.transform.SetParent(PoolManager.Pools["ObjPool"].transform);
        PoolManager.Pools["ObjPool"].Despawn(MaxTX.transform);
        
       
    }
    /// <summary>
    /// Hits enemies inside a rectangle ahead of the player: 1 to 6 units forward and within 3.5 ×
    /// (1 + weaponLV/10) sideways. The radius-6 sphere filters first, so rectangle corners farther
    /// than 6 units from the player are not hit. Each hit takes BeAttack(2.2) and an impulse of 80
    /// along the player's facing.
    /// </summary>
    private void GunTongLittleAttack()
    {
        tongAnimator.SetTrigger("Tan");
        AudioManager.Instance.PlaySound(20);
        colliders = Physics.OverlapSphere(transform.position, 6);
        foreach (var a in colliders)
        {
            if (a.gameObject.tag == "Enemy")
            {
                var toEnemy = a.transform.position - transform.position;
                var forwardDistance = Vector3.Dot(toEnemy, transform.forward.normalized);
                if(forwardDistance>1&&forwardDistance<=6)
                {
                    var sideDistance = Vector3.Dot(toEnemy, transform.right.normalized);
                    float widthFactor = 1;
                    if (weaponLV > 0)
                    {
                        // Float division keeps fractions. weaponLV 2 gives a factor of 1.2 and a
                        // half-width of 4.2 units.
                        widthFactor = 1 + weaponLV / 10f;
                    }
                    else
                    {
                        widthFactor = 1;
                    }
                    if (Mathf.Abs(sideDistance) <= 3.5f*widthFactor)
                    {
                        a.GetComponent<EnemyCol>().BeAttack(2.2f);
                        a.transform.GetComponent<Rigidbody>().AddForce(transform.forward * 80, ForceMode.Impulse);
                    }

                }
            }
        }
    }
    /// <summary>
    /// Hits the rectangle 1 to 20 units ahead and within 4.55 units sideways. Enemies up to 11
    /// units out are hit at once and farther ones 0.08 s later, so the blast reaches the far
    /// enemies in a second step. It also clears the charge, sets isDaZhao for 0.5 s and pulls the
    /// camera back.
    /// </summary>
    private void GunTongBigAttack()
    {
        NuQiPao.SetActive(false);
        MonoSingleton<XR_GameCol>.Instance.XuLiValue = 0;
        MonoSingleton<XR_GameCol>.Instance.isDaZhao = true;
        CameraLaShen();
        List<GameObject> farEnemies = new List<GameObject>();

        AudioManager.Instance.PlaySound(21);

        tongAnimator.SetTrigger("TanChang");
        colliders = Physics.OverlapSphere(transform.position, 20);
        foreach (var a in colliders)
        {
            if (a.gameObject.tag == "Enemy")
            {
                var toEnemy = a.transform.position - transform.position;
                var forwardDistance = Vector3.Dot(toEnemy, transform.forward.normalized);
                if (forwardDistance > 1 && forwardDistance <= 20)
                {
                    var sideDistance = Vector3.Dot(toEnemy, transform.right.normalized);
                    if (Mathf.Abs(sideDistance) <= 4.55f)
                    {
                        if (forwardDistance <= 11)
                        {
                            a.GetComponent<EnemyCol>().BeAttack(2.2f);
                            a.transform.GetComponent<Rigidbody>().AddForce(transform.forward * 100, ForceMode.Impulse);
                        }
                        else
                        {
                            farEnemies.Add(a.gameObject);
                        }
                    }
                }
            }
        }
        // The closure reads transform.forward when the timer fires, so if the player turned within
        // 0.08 s, the far enemies are pushed along the new facing.
        MonoSingleton<TimersManager>.Instance.SetTimer(gameObject, 0.08f, () =>
          {
              foreach (var ob in farEnemies)
              {
                  ob.GetComponent<EnemyCol>().BeAttack(2.2f);
                  ob.transform.GetComponent<Rigidbody>().AddForce(transform.forward * 100, ForceMode.Impulse);
              }
          });
        Invoke("EndDaZhao", 0.5f);
    }
    /// <summary>
    /// Runs 0.5 s after a big staff or weapon-3 attack and lets LateUpdate resume camera following.
    /// </summary>
    private void EndDaZhao()
    {
        MonoSingleton<XR_GameCol>.Instance.isDaZhao = false;
    }
    //法杖攻击
    private void FaZhangAttack()
    {
        // The small version spawns BangBoomLittle and hits enemies within 8 units of a point one
        // unit ahead with an impulse of 50. The big version uses BangBoomBig, radius 16 and
        // impulse 80, and also clears the charge, hides NuQiPao and pulls the camera back for 0.5
        // s.
        if(isLittle)//小次攻击
        {
            AudioManager.Instance.PlaySound(8);
            BangBoom = PoolManager.Pools["ObjPool"].Spawn("BangBoomLittle");
            // The effect appears one unit ahead of the player and 0.8 units to its right.
            BangBoom.transform.position = transform.position+transform.forward*1f + transform.right*0.8f;
            colliders = Physics.OverlapSphere(transform.position + transform.forward, 8);
            foreach(var a in colliders)
            {
                if(a.tag=="Enemy")
                {
                    a.GetComponent<EnemyCol>().BeAttack(2.2f);
                    // Push direction is the enemy's offset from the player plus one unit of the
                    // player's forward, normalized, so enemies beside the player are also shoved
                    // slightly forward.
                    a.GetComponent<Rigidbody>().AddForce((a.transform.position -  transform.position + transform.forward).normalized*50,ForceMode.Impulse);
                }
            }
        }
        else
        {
            AudioManager.Instance.PlaySound(9);
            MonoSingleton<XR_GameCol>.Instance.isDaZhao = true;
            CameraLaShen();
            Invoke("EndDaZhao", 0.5f);
            NuQiPao.SetActive(false);
            MonoSingleton<XR_GameCol>.Instance.XuLiValue = 0;
            BangBoom = PoolManager.Pools["ObjPool"].Spawn("BangBoomBig");
            BangBoom.transform.position = transform.position + transform.forward * 1f + transform.right * 0.8f;
            colliders = Physics.OverlapSphere(transform.position + transform.forward, 16);
            foreach (var a in colliders)
            {
                if (a.tag == "Enemy")
                {
                    a.GetComponent<EnemyCol>().BeAttack(2.2f);
                    a.GetComponent<Rigidbody>().AddForce((a.transform.position - transform.position+transform.forward).normalized * 80, ForceMode.Impulse);
                }
            }
        }
    }
    /// <summary>
    /// Spawns a muzzle flash one unit behind FirePos's first child and one shell at that child. The
    /// shell gets force 800 along its forward in the default force mode, and both objects are
    /// parented under the parent of XR_GameCol's Player.
    /// </summary>
    private void CreateLittlePaoTan()
    {
        AudioManager.Instance.PlaySound(2);
        fireTX = PoolManager.Pools["ObjPool"].Spawn("Fire").gameObject;
        fireTX.transform.SetParent(MonoSingleton<XR_GameCol>.Instance.Player.transform.parent);
        fireTX.transform.position = FirePos.GetChild(0).position + FirePos.GetChild(0).transform.forward * -1;
        fireTX.transform.rotation = FirePos.GetChild(0).rotation;
        paodan = PoolManager.Pools["ObjPool"].Spawn("PaoDan").gameObject;
        paodan.transform.SetParent(MonoSingleton<XR_GameCol>.Instance.Player.transform.parent);
        paodan.transform.position = FirePos.GetChild(0).position;
        paodan.transform.rotation = FirePos.GetChild(0).rotation;
        paodan.GetComponent<Rigidbody>().AddForce(paodan.transform.forward * 800);

    }
    private void CreateBigPaoTan()
    {
        NuQiPao.SetActive(false);
        MonoSingleton<XR_GameCol>.Instance.XuLiValue = 0;
        AudioManager.Instance.PlaySound(3);
        fireTX = PoolManager.Pools["ObjPool"].Spawn("Fire").gameObject;
        fireTX.transform.SetParent(MonoSingleton<XR_GameCol>.Instance.Player.transform.parent);
        fireTX.transform.position = FirePos.GetChild(0).position + FirePos.GetChild(0).transform.forward * -1;
        fireTX.transform.rotation = FirePos.GetChild(0).rotation;
        // One shell per muzzle: FirePos needs at least three children, indexed 0 to 2.
        for(int i = 0; i < 3; i++)
        {
            paodan = PoolManager.Pools["ObjPool"].Spawn("PaoDan").gameObject;
            paodan.transform.SetParent(MonoSingleton<XR_GameCol>.Instance.Player.transform.parent);
            paodan.transform.position = FirePos.GetChild(i).position;
            paodan.transform.rotation = FirePos.GetChild(i).rotation;
            paodan.GetComponent<Rigidbody>().AddForce(paodan.transform.forward * 800);
        }

    }
    //镜头拉神
    public void CameraLaShen()
    {
        // Moves the camera 16 units backward along its view direction over 0.2 s. LateUpdate is
        // paused by isDaZhao meanwhile and eases the camera back afterwards.
        Vector3 target = Camera.main.transform.position + Camera.main.transform.forward * -16;
        Camera.main.transform.DOMove(target, 0.2f).OnComplete(() =>
        {
        });
    }
    private void CameraPass()
    {
        // Moves the camera 16 units down and 2 back over 1 s while pitching it to 15 degrees.
        // isPlaying is false by then, so LateUpdate does not override the tween.
        Vector3 target = Camera.main.transform.position + new Vector3(0, -16, -2);
        Camera.main.transform.DOMove(target, 1f).OnComplete(()=> {
        });
        Camera.main.transform.DORotate(new Vector3(15, 0, 0), 1f);
    }
    /// <summary>
    /// Called by Invoke after the latest knockdown (a new one cancels the pending call); stays in
    /// tumble if the game stopped meanwhile.
    /// </summary>
    private void TumbleToWalkState()
    {
        if (MonoSingleton<XR_GameCol>.Instance.isPlaying)
        {

            playerState = PlayerState.walk;
        }
        
    }
    //道地
    public void ChangeTumble(GameObject other)
    {

        // Rigidbody.Sleep zeroes current motion so the knock-back impulse of 40 away from the
        // other object starts from rest.
        MoveSpeed = 0;
        animator.SetTrigger("DaoDi");
        playerState = PlayerState.tumble;
        transform.GetComponent<Rigidbody>().Sleep();
        transform.GetComponent<Rigidbody>().AddForce((transform.position - other.transform.position).normalized * 40, ForceMode.Impulse);
        CancelInvoke("TumbleToWalkState");
        Invoke("TumbleToWalkState", 1.2f);
    }
    public void EnemyPaoDanAttack(Vector3 pos)
    {
        MoveSpeed = 0;
        animator.SetTrigger("DaoDi");
        playerState = PlayerState.tumble;
        // The hit point's height is set to 0 before the push direction is computed; the impulse of
        // 25 is weaker than ChangeTumble's 40.
        pos = new Vector3(pos.x, 0, pos.z);
        transform.GetComponent<Rigidbody>().Sleep();
        transform.GetComponent<Rigidbody>().AddForce((transform.position - pos).normalized * 25, ForceMode.Impulse);
        CancelInvoke("TumbleToWalkState");
        Invoke("TumbleToWalkState", 1.2f);
    }
    public void PlayerRevive()
    {
        // Reviving only restores walk state and the Move trigger. Position and isPlaying are not
        // touched here.
        Info();
    }
    public void PlayerDie()
    {
        // Clearing isPlaying first stops Update, FixedUpdate and LateUpdate before
        // XR_GameCol.ReviveLv runs.
        MonoSingleton<XR_GameCol>.Instance.isPlaying = false;
        playerState = PlayerState.die;
        MonoSingleton<XR_GameCol>.Instance.ReviveLv();
    }

    //碰撞
    private void OnTriggerEnter(Collider other)
    {
        // Reaching the pass area hides the optional arrow, calls PassLv, plays Pass, stops play,
        // starts CameraPass and shows the area's first child.
        if(other.transform.tag=="PassArea")
        {
            if (MonoSingleton<XR_GameCol>.Instance.Arrow)
            {
                MonoSingleton<XR_GameCol>.Instance.Arrow.SetActive(false);
            }
            MonoSingleton<XR_GameCol>.Instance.PassLv();
            animator.SetTrigger("Pass");
            MonoSingleton<XR_GameCol>.Instance.isPlaying=false;
            CameraPass();
            other.transform.GetChild(0).gameObject.SetActive(true);
        }
        else if(other.transform.tag=="QiaoTri2")
        {
            // Disabling the trigger makes it fire only once. It then opens the ad, marks part 2,
            // clears enemy tips, spawns every BoShu1 group tagged dier and sets AreaIndex to 1.
            other.transform.gameObject.SetActive(false);
            //开启广告
            MonoSingleton<XR_GamePanel>.Instance.OpenAds();
            MonoSingleton<XR_GamePanel>.Instance.currentPart = 2;
            MonoSingleton<XR_GamePanel>.Instance.ClearEnemyTip();
            foreach (var a in MonoSingleton<XR_GameCol>.Instance.BoShu1)
            {
                if (a.GetComponent<XR_ZhenXingCol>().piShu == PiShu.dier)
                {
                    a.GetComponent<XR_ZhenXingCol>().CreateEnemy();
                }
            }
            MonoSingleton<XR_GameCol>.Instance.AreaIndex=1;
        }
        else if(other.transform.tag=="QiaoTri3")
        {
            // Same sequence for part 3 and the disan groups, without the ad, and sets AreaIndex to
            // 2.
            other.transform.gameObject.SetActive(false);
            MonoSingleton<XR_GamePanel>.Instance.currentPart = 3;
            MonoSingleton<XR_GamePanel>.Instance.ClearEnemyTip();
            foreach (var a in MonoSingleton<XR_GameCol>.Instance.BoShu1)
            {
                if (a.GetComponent<XR_ZhenXingCol>().piShu == PiShu.disan)
                {
                    a.GetComponent<XR_ZhenXingCol>().CreateEnemy();
                }
            }
            MonoSingleton<XR_GameCol>.Instance.AreaIndex = 2;
        }
        else if(other.transform.tag=="JinBi")
        {
            AudioManager.Instance.PlaySound(5);
            // Each coin adds 10 and saves at once, before the flying-icon animation finishes.
            gameData.coinsCount += 10;
            Singleton<XR_DataManager>.Instance.SaveByJson();
            Transform tran = PoolManager.Pools["ObjPool"].Spawn("JB_TX");
            tran.transform.position = other.transform.position + new Vector3(0, -0.2f, 0);
            tran.rotation = Quaternion.Euler(new Vector3(-90, 0, 0));

            Transform imgjinbi = PoolManager.Pools["Pool"].Spawn("imgJinBi");
            screenPoint = Camera.main.WorldToScreenPoint(other.transform.position);
            // Converts the coin's screen position into UI world space; if the conversion fails,
            // the icon starts wherever the pool placed it.
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(imgjinbi.GetComponent<RectTransform>(), screenPoint, MonoSingleton<XR_GamePanel>.Instance.UICamera, out worldPoint))
            {
                imgjinbi.transform.position = worldPoint;
            }
            Destroy(other.gameObject);
            // The icon flies to the coin counter over 1 s; only then is the text refreshed and the
            // icon returned to the pool.
            imgjinbi.transform.DOMove(MonoSingleton<XR_GamePanel>.Instance.coinCountTxt.transform.position, 1).OnComplete(() => {
                MonoSingleton<XR_GamePanel>.Instance.UpdateCoinInfo();
                PoolManager.Pools["Pool"].Despawn(imgjinbi);
            });
        }
        else if(other.transform.tag=="Box")
        {
            MonoSingleton<XR_GamePanel>.Instance.OpenSizeTip();
            //创建变大的圈圈
            Transform juchang = PoolManager.Pools["ObjPool"].Spawn("ju");
            // The ring effect is parented to the first child so it follows the player.
            juchang.transform.position = this.transform.GetChild(0).position;
            juchang.rotation = Quaternion.Euler(new Vector3(-180, 180, 90));
            juchang.transform.parent = this.transform.GetChild(0);
            //创建变大的粒子
            Transform tran = PoolManager.Pools["ObjPool"].Spawn("JB_TX");
            tran.transform.position = other.transform.position + new Vector3(0, 0.1f, 0);
            tran.rotation = Quaternion.Euler(new Vector3(-90, 0, 0));

            weaponLV += 1;
            // Clamped at 3: later boxes still show the tip and effects, but the first child's x
            // scale stays 1.3 (1.1, 1.2 and 1.3 for levels 1 to 3).
            weaponLV = Mathf.Clamp(weaponLV, 0, 3);
            switch(weaponLV)
            {
                case 1:
                    transform.GetChild(0).localScale = new Vector3(1.1f, 1, 1);
                    break;
                case 2:
                    transform.GetChild(0).localScale = new Vector3(1.2f, 1, 1);
                    break;
                case 3:
                    transform.GetChild(0).localScale = new Vector3(1.3f, 1, 1);
                    break;
            }
            Destroy(other.gameObject);
        }
        else if(other.transform.tag=="HB")
        {
            // A time scale of 0 halts physics, Invoke delays and other time-scaled timing while
            // the red-packet panel is open.
            Time.timeScale = 0;
            RedPacketPanelCol.Instance.ActiveRedPanel(RedTypes.xjRed);
            Destroy(other.transform.gameObject);
            
        }
    }
}
