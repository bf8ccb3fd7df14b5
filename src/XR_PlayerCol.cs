/*
 * Controls the player ball. A mouse or finger drag steers and sets speed in FixedUpdate, and the
 * camera follows at a fixed offset. Releasing the left button fires a short blast, and releasing
 * the right button fires a long blast. State is shared with XR_GameCol: isPlaying gates input,
 * movement and following, and isDaZhao pauses following during the long blast. Hits put the player
 * into a one-second tumble, and falling below y = -0.3 kills it.
 */
using System.Collections.Generic;
using DG.Tweening;
using Timers;
using UnityEngine;
using UnityEngine.Events;

public class XR_PlayerCol : MonoBehaviour
{
    public PlayerState playerState;

    private Rigidbody rigid;
    public GameObject guntong;
    public Animator tongAnimator;
    public GameObject ChildGunTong;
    public Vector3 CameraOffset;
    public float MoveSpeed = 1;
    Animator animator;

    Vector3 v3Chu;   //最开始的位置
    Vector3 v3Zhong; //拉动圆点上的点
    Vector3 offset;  //两点间相差量
    Quaternion targetRotation; //角度
    float dragDistance;  //滑动差的绝对值
    Collider[] colliders;

    void Start()
    {
        rigid = transform.GetComponent<Rigidbody>();

        animator = GetComponent<Animator>();
        // LateUpdate eases the camera back to this starting offset, so the framing set in the
        // scene is kept.
        CameraOffset = transform.position - Camera.main.transform.position;
    }

    public void Info()
    {
        playerState = PlayerState.walk;
        MoveSpeed = 0;
    }

    void Update()
    {
        //用鼠标模拟移动端按下手指
        if (Input.GetMouseButtonDown(0)){
            // The press point is stored even when not playing, so a drag that is already in
            // progress has a start point.
            v3Chu = Input.mousePosition;
        }
        // Releases fire only while playing, so a dead player fires nothing.
        if (!MonoSingleton<XR_GameCol>.Instance.isPlaying) return;
        //用鼠标模拟移动端松开手指
        if (Input.GetMouseButtonUp(0)){
            MoveSpeed = 0;
            TanDuan();
        }
        if (Input.GetMouseButtonUp(1)){
            TanChang();
        }
    }

    void FixedUpdate()
    {
        // Each step compares the finger with where it was on the last step, so speed follows how
        // fast the finger moves, not how far it is from the press. An 8-pixel move gives a speed
        // of 4, and 10 or more pixels reach the cap of 5.
        if (MonoSingleton<XR_GameCol>.Instance.isPlaying && playerState == PlayerState.walk){
            if (Input.GetMouseButton(0)){
                v3Zhong = Input.mousePosition;
                offset = v3Zhong - v3Chu;
                // Screen x maps to world x and screen y maps to world z, so dragging up steers the
                // player forward.
                offset = new Vector3(offset.x, 0, offset.y);
                dragDistance = Vector3.Distance(v3Zhong, v3Chu); //取出绝对值
                // Moves of 5 pixels or less keep the previous speed, and moves of 10 or less keep
                // the previous heading, so jitter does not turn the player.
                if (dragDistance > 10)
                    targetRotation = Quaternion.LookRotation(offset);
                if (dragDistance > 5){
                    MoveSpeed = dragDistance * 0.5f;
                    MoveSpeed = Mathf.Clamp(MoveSpeed, 0, 5);
                }
                transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, 0.08f);
                v3Chu = v3Zhong;
            }

            // The player is still moved while the button is held, at the last speed, until the
            // release in Update sets the speed to 0.
            rigid.MovePosition(transform.position + transform.forward * MoveSpeed * Time.deltaTime);
        }
        if (transform.position.y < -0.3f && MonoSingleton<XR_GameCol>.Instance.isPlaying){
            PlayerDie();
        }
    }


    private void LateUpdate()
    {
        if (MonoSingleton<XR_GameCol>.Instance.isPlaying && !MonoSingleton<XR_GameCol>.Instance.isDaZhao){
            Camera.main.transform.position = Vector3.Lerp(Camera.main.transform.position, transform.position - CameraOffset, 0.05f);
        }
    }

    void TanDuan()
    {
        tongAnimator.SetTrigger("Tan");
        // Enemies are hit only in a box from 1 to 5.2 units ahead and up to 4 units to either
        // side, and only within the 6-unit sphere.
        colliders = Physics.OverlapSphere(transform.position, 6);
        foreach (var obj in colliders){
            if (obj.gameObject.tag == "Enemy"){
                Vector3 direction = obj.transform.position - transform.position;
                //计算目标到玩家前方的距离
                float forwardDistance = Vector3.Dot(direction, transform.forward.normalized);
                if (forwardDistance > 1 && forwardDistance <= 5.2f){
                    if (Mathf.Abs(Vector3.Dot(direction, transform.right.normalized)) <= 4){
                        obj.GetComponent<EnemyCol>().BeAttack(2.2f);
                        obj.transform.GetComponent<Rigidbody>().AddForce(transform.forward * 60, ForceMode.VelocityChange);
                    }
                }
            }
        }
    }
    void TanChang()
    {
        // Set before the camera tween so LateUpdate stops following right away; EndDaZhao clears it
        // after 0.5 s.
        MonoSingleton<XR_GameCol>.Instance.isDaZhao = true;
        CameraAnimator();
        List<GameObject> farEnemies = new List<GameObject>();
        tongAnimator.SetTrigger("TanChang");
        colliders = Physics.OverlapSphere(transform.position, 20);
        foreach (var obj in colliders){
            if (obj.gameObject.tag == "Enemy"){
                Vector3 direction = obj.transform.position - transform.position;
                //计算目标到玩家前方的距离
                float forwardDistance = Vector3.Dot(direction, transform.forward.normalized);
                if (forwardDistance > 1 && forwardDistance <= 20){
                    if (Mathf.Abs(Vector3.Dot(direction, transform.right.normalized)) <= 4){
                        // Enemies up to 11 units ahead are hit at once. Those from 11 to 20 units
                        // are hit 0.08 s later, which makes the blast look like it travels.
                        if (forwardDistance <= 11)
                        {
                            obj.GetComponent<EnemyCol>().BeAttack(2.2f);
                            obj.transform.GetComponent<Rigidbody>().AddForce(transform.forward * 100, ForceMode.VelocityChange);
                        }
                        else
                        {
                            farEnemies.Add(obj.gameObject);
                        }
                    }
                }
            }
        }
        TimersManager.Instance.SetTimer(gameObject, 0.08f, () =>
        {
            if (farEnemies.Count > 0){
                foreach (var k in farEnemies){
                    k.GetComponent<EnemyCol>().BeAttack(2.2f);
                    k.transform.GetComponent<Rigidbody>().AddForce(transform.forward * 100, ForceMode.VelocityChange);
                    Debug.Log("进入攻击范围" );
                }
            }
        }); 
        Invoke("EndDaZhao", 0.5f);
    }

    void CameraAnimator(){
        // Pulls the camera 12 units back along its view. After EndDaZhao, LateUpdate eases it back
        // to the follow offset.
        Vector3 pos = Camera.main.transform.position + Camera.main.transform.forward * -12;
        Camera.main.transform.DOMove(pos, 0.3f).OnComplete(() =>
        {

        });
    }

    void EndDaZhao(){
        MonoSingleton<XR_GameCol>.Instance.isDaZhao = false;
    }

    void Tan()
    {
        tongAnimator.SetTrigger("Tan");
    }


    void TumbleToWalkState()
    {
        // A player who died while tumbling keeps the die state instead of going back to walk.
        if (MonoSingleton<XR_GameCol>.Instance.isPlaying){
            playerState = PlayerState.walk;
        }
    }

    public void ChangeTumble(GameObject  other)
    {
        animator.SetTrigger("DaoDi");
        playerState = PlayerState.tumble;
        transform.GetComponent<Rigidbody>().Sleep();
        // The player is knocked away from other. CancelInvoke before Invoke means a second hit
        // restarts the one-second tumble instead of adding a second timer.
        transform.GetComponent<Rigidbody>().AddForce((transform.position - other.transform.position).normalized * 20, ForceMode.VelocityChange);
        CancelInvoke("TumbleToWalkState");
        Invoke("TumbleToWalkState", 1);
    }

    public void PlayerDie()
    {
        // Clearing isPlaying stops release blasts, movement and camera following in this class.
        MonoSingleton<XR_GameCol>.Instance.isPlaying = false;
        playerState = PlayerState.die;
    }
}
