/*
 * Drives the in-game HUD: it shows score, coins and a three-step level progress bar, shows tips
 * that close on a timer or after a tween, and points arrows at enemies that are off screen.
 * OnEnable pulls the shared save data from XR_DataManager, so it must run before the methods that
 * read that data. Other components call the public methods as play goes on. XR_PassPanel reads
 * currentScore and resets it and currentPart between levels. A looping half-second timer calls
 * OpenEnemyTip, which picks the enemy list for currentPart and shows or hides the arrows.
 */
using DG.Tweening;
using lygame;
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class XR_GamePanel : MonoSingleton<XR_GamePanel>
{
    /// <summary>
    /// Level markers in order. Each needs at least four children: 0, 1 and 2 are the markers for an
    /// upcoming, passed and current level, and child 3 holds the Text with the level number.
    /// </summary>
    public Transform[] lvTips;
    public Text currentScoreTxt;
    public Text coinCountTxt;
    /// <summary>
    /// Progress fill across the markers, set by UpdateLvInfo to 0, 0.5 or 1.
    /// </summary>
    public Image jindu;
    public Button strongBtn;
    public Button stopBtn;
    public GameObject clearTip;
    public GameObject roundTip;
    public GameObject lianjiTip;
    public GameObject sizeTip;
    public GameObject leadTip;
    public GameObject imgHB;

    public Camera UICamera;
    /// <summary>
    /// CalculateScore only writes this value to the text. XR_PassPanel reads it for the star rating
    /// and resets it to 0 for the next level.
    /// </summary>
    public int currentScore;

    /// <summary>
    /// Assigned in OnEnable. UpdateLvInfo, UpdateCoinInfo, OpenClearTip and OpenAds read it, so
    /// they need the panel to have been enabled at least once.
    /// </summary>
    private XR_GameData data;
    public bool isDown;

    /// <summary>
    /// Holds only the most recently spawned count tip; each ShowCountTip call overwrites it.
    /// </summary>
    private Transform tip;
    /// <summary>
    /// One-shot flags for the lead tip: isOpen is only ever cleared and isClose only ever set, so
    /// OpenLeadTip and CloseLeadTip each act at most once per panel instance.
    /// </summary>
    private bool isOpen = true;
    private bool isClose = false;
    /// <summary>
    /// Selects the enemy list that OpenEnemyTip watches: 1 maps to enemys1, 2 to enemys2, and any
    /// other value to enemys3.
    /// </summary>
    public int currentPart = 1;

    /// <summary>
    /// Holds one viewport point per watched enemy. Because it has three entries, EnemyTip only acts
    /// when there are one to three enemies.
    /// </summary>
    private Vector3 [] viewVec = new Vector3[3];

    /// <summary>
    /// Indexed in step with the enemy list, so it needs at least three entries.
    /// </summary>
    public List<Transform> arrowTips;

    private void OnEnable()
    {
        data = Singleton<XR_DataManager>.Instance.data;
        coinCountTxt.text = data.coinsCount + "";
        currentScoreTxt.text = currentScore.ToString();
        comboCount = 1;
        lianjiTip.SetActive(false);
        sizeTip.SetActive(false);
        leadTip.SetActive(false);
        // The boost button appears only if its rewarded ad is ready at the moment the panel is
        // enabled; readiness is not checked again later.
        if (LyAds.isAdReady(Singleton<Const>.Instance.AdList[2]))
            strongBtn.gameObject.SetActive(true);
        else
            strongBtn.gameObject.SetActive(false);

        UpdateLvInfo();

        ClearEnemyTip();
        // Rechecks enemy arrows every 0.5 s for as long as the timer loops; the timer of an earlier
        // enable is cleared first, so enables do not stack timers.
        MonoSingleton<Timers.TimersManager>.Instance.ClearTimer(OpenEnemyTip);
        MonoSingleton<Timers.TimersManager>.Instance.SetLoopableTimer(this, 0.5f, OpenEnemyTip);
        //判断红包按钮
        if (Singleton<XR_DataManager>.Instance.data.allMoney < Singleton<Const>.Instance.maxMoney
            && Singleton<XR_DataManager>.Instance.data.isOpenRedPacket == true)
        {
            imgHB.SetActive(true);
        }
        else
        {
            imgHB.SetActive(false);
        }
    }
    public void IsDown(bool is_Down)
    {
        isDown = is_Down;
    }
    private void Start()
    {
        // 暂停
        stopBtn.onClick.AddListener(() => {

            AudioManager.Instance.PlaySound(11);
            // Pausing works by stopping scaled time and showing the pause panel that XR_MainPanel
            // holds.
            Time.timeScale = 0;
            MonoSingleton<XR_MainPanel>.Instance.pausePanel.SetActive(true);
        });
        //强化
        strongBtn.onClick.AddListener(IntensifyByAds);
    }

    public void UpdateLvInfo()
    {
        // Levels are grouped in threes (1–3, 4–6, ...), and the remainder picks where the current
        // level sits. Level 6 gives index 0: labels start at 4, the third marker is current and
        // the fill is 1. Level 7 gives labels from 7, the first marker current and fill 0. Level 8
        // gives labels from 7, the second marker current and fill 0.5.
        int index = data.currentLv % 3;

        switch (index)
        {
            case 0:

                jindu.fillAmount = 1;
                for (int i = 0; i < lvTips.Length; i++)
                {
                    lvTips[i].GetChild(3).GetComponent<Text>().text = (data.currentLv - 2 + i) + "";
                }
                UpdateLvUI(index + 2);
                break;
            case 1:

                jindu.fillAmount = 0;
                for (int i = 0; i < lvTips.Length; i++)
                {
                    lvTips[i].GetChild(3).GetComponent<Text>().text = (data.currentLv + i) + "";
                }
                UpdateLvUI(index - 1);
                break;
            case 2:

                jindu.fillAmount = 0.5f;
                for (int i = 0; i < lvTips.Length; i++)
                {
                    lvTips[i].GetChild(3).GetComponent<Text>().text = (data.currentLv - 1 + i) + "";
                }
                UpdateLvUI(index - 1);
                break;
        }
    }

    public void UpdateCoinInfo()
    {
        coinCountTxt.text = data.coinsCount + "";
    }

    public void CalculateScore()
    {
        currentScoreTxt.text = currentScore.ToString();
    }

    /// <summary>
    /// Reset to 1 on each enable. ShowCountTip and ShowLianJiTip only display it.
    /// </summary>
    public int comboCount = 1;
    public void OpenClearTip()
    {
        clearTip.SetActive(true);

        // Levels up to 10 show the first variant under child 1 and later levels the second. The
        // other variant is hidden, so a reused tip never shows both.
        if (data.currentLv <= 10)
        {
            clearTip.transform.GetChild(1).GetChild(0).gameObject.SetActive(true);
            clearTip.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
        }
        else
        {
            clearTip.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
            clearTip.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
        }

        // Invoke finds CloseTip by name, so renaming that method stops the close without a compile
        // error. CloseTip hides both the clear and the round tip, so a call still pending from an
        // earlier tip can close a newer one early.
        Invoke("CloseTip", 2);
    }

    /// <summary>
    /// Markers before index are drawn as passed (small black number), the marker at index as
    /// current (large dark red), and the markers after it as upcoming (large white).
    /// </summary>
    private void UpdateLvUI(int index)
    {
        for (int i = 0; i < lvTips.Length; i++)
        {
            if (i < index)
            {
                lvTips[i].GetChild(0).gameObject.SetActive(false);
                lvTips[i].GetChild(1).gameObject.SetActive(true);
                lvTips[i].GetChild(2).gameObject.SetActive(false);
                lvTips[i].GetChild(3).GetComponent<Text>().fontSize = 45;
                lvTips[i].GetChild(3).GetComponent<Text>().color = new Color(0, 0, 0);
            }
            else if (i == index)
            {
                lvTips[i].GetChild(0).gameObject.SetActive(false);
                lvTips[i].GetChild(1).gameObject.SetActive(false);
                lvTips[i].GetChild(2).gameObject.SetActive(true);
                lvTips[i].GetChild(3).GetComponent<Text>().fontSize = 60;
                lvTips[i].GetChild(3).GetComponent<Text>().color = new Color(0.6f, 0, 0);
            }
            else
            {
                lvTips[i].GetChild(0).gameObject.SetActive(true);
                lvTips[i].GetChild(1).gameObject.SetActive(false);
                lvTips[i].GetChild(2).gameObject.SetActive(false);
                lvTips[i].GetChild(3).GetComponent<Text>().fontSize = 60;
                lvTips[i].GetChild(3).GetComponent<Text>().color = new Color(1, 1, 1);
            }
        }
    }

    // 强化
    void IntensifyByAds()
    {
        AudioManager.Instance.PlaySound(11);
        // While a rewarded ad is open, play is stopped. It restarts in the close callback, with
        // or without a reward.
        OpenAdResultCallback callback = (isSuccess) => {
            if (!isSuccess)
            {
                LyGames.showToast("暂无视频广告，请稍后再试");
            }
            else
            {
                MonoSingleton<XR_GameCol>.Instance.isPlaying = false;
            }
        };
        OnAdCloseCallback closeCallback = (isReward) =>
        {
            if (isReward)
            {
                MonoSingleton<XR_GameCol>.Instance.XuLiValue = 40; // 填满蓄力条
                AudioManager.Instance.PlaySound(4);   // 蓄满力量
                MonoSingleton<XR_GameCol>.Instance.Player.GetComponent<XR_NewPlayerCol>().NuQiPao.SetActive(true);
                MonoSingleton<XR_GameCol>.Instance.Player.GetComponent<XR_NewPlayerCol>().NuQiPao.transform.localScale = Vector3.one;
            }
            // 恢复动作
            MonoSingleton<XR_GameCol>.Instance.isPlaying = true;
        };
        // AdList[2] is the same ad whose readiness OnEnable checks before showing the button.
        LyAds.openAd(Singleton<Const>.Instance.AdList[2], callback, closeCallback);
    }

    public void OpenRoundTip(int currentRound)
    {
        roundTip.SetActive(true);
        // The round counter is always shown out of three.
        roundTip.transform.GetChild(2).GetChild(0).GetChild(0).GetComponent<Text>().text = currentRound + "/3";
        Invoke("CloseTip", 2);
    }

    public void CloseTip()
    {
        clearTip.SetActive(false);
        roundTip.SetActive(false);
    }

    //显示数值数字箭头
    public void ShowCountTip()
    {
        // The tip comes from the "UIPool" pool and is moved to the last sibling so it draws over
        // the other HUD elements. It shows the current combo count.
        tip = PoolManager.Pools["UIPool"].Spawn("countTip");
        tip.SetAsLastSibling();

        // Placed at a fixed spot, 500 units above the parent's origin, on every spawn.
        tip.localPosition = new Vector3(0, 500f, 0);
        tip.GetChild(1).GetComponent<Text>().text = comboCount + "";
    }

    //连击动画提示
    public void ShowLianJiTip()
    {
        lianjiTip.SetActive(true);
        lianjiTip.transform.GetChild(2).GetComponent<Text>().text = comboCount.ToString();
        // The tip grows to scale 1, then scales to 1.2, then hides itself. DOScale starts from
        // whatever scale the tip already has.
        PlayTweenToBig(lianjiTip.transform);
    }

    //播放插屏广告
    public void OpenAds()
    {
        // The interstitial opens only on even levels, for example on level 4 but not on level 5.
        if (data.currentLv % 2 == 0)
        {
            LyAds.openAd(Singleton<Const>.Instance.AdList[8]);
        }
    }

    //体积强化提示
    public void OpenSizeTip()
    {
        sizeTip.SetActive(true);
        // Starts 200 units below centre and moves to this panel's own local y plus 100 (not the
        // tip's own y), then pulses and hides.
        sizeTip.transform.localPosition = new Vector3(0, -200f, 0);
        sizeTip.transform.DOLocalMoveY(transform.localPosition.y + 100, 0.5f).SetEase(Ease.OutCirc).OnComplete(() => {
            PlayTweenToBig(sizeTip.transform);
        });
    }

    //指引强化提示
    public void OpenLeadTip()
    {
        if (isOpen)
        {
            isOpen = false;
            leadTip.SetActive(true);
            // Stops scaled time while the guide is shown; CloseLeadTip sets it back to 1.
            Time.timeScale = 0;
        }
    }

    //关闭指引强化提示
    public void CloseLeadTip()
    {
        if (!isClose)
        {
            isClose = true;
            Time.timeScale = 1;
            leadTip.SetActive(false);
        }
    }
    //箭头方向提示
    public void OpenEnemyTip()
    {
        if (currentPart == 1)
        {
            EnemyTip(MonoSingleton<XR_GameCol>.Instance.enemys1);
        }
        else if (currentPart == 2)
        {
            EnemyTip(MonoSingleton<XR_GameCol>.Instance.enemys2);
        }
        else
        {
            EnemyTip(MonoSingleton<XR_GameCol>.Instance.enemys3);
        }
    }
    private void EnemyTip(List<GameObject> enemys)
    {
        // With four or more enemies nothing changes, so the arrows from the previous check stay as
        // they were. The cap also keeps i inside the three-entry viewVec.
        if (enemys.Count > 0 && enemys.Count < 4)
        {
            // The arrows are set again on each check, so one stays only for an enemy still off
            // screen.
            ClearEnemyTip();
            for (int i = 0; i < enemys.Count; i++)
            {
                viewVec[i] = Camera.main.WorldToViewportPoint(enemys[i].transform.position);
                // Viewport coordinates strictly between 0 and 1 mean the enemy is on screen, and
                // it gets no arrow.
                if (viewVec[i].x < 1 && viewVec[i].x > 0 && viewVec[i].y < 1 && viewVec[i].y > 0)
                {
                }
                else
                {
                    arrowTips[i].gameObject.SetActive(true);
                    // Each arrow gets the player as self and the matching enemy as obj.
                    arrowTips[i].GetComponent<EnemyDirectTipCol>().self = MonoSingleton<XR_GameCol>.Instance.Player;
                    arrowTips[i].GetComponent<EnemyDirectTipCol>().obj = enemys[i];
                }
            }
        }
        else if(enemys.Count <= 0)
        {
            ClearEnemyTip();
        }

    }
    public void ClearEnemyTip()
    {
        for (int i = 0; i < arrowTips.Count; i++)
        {
            arrowTips[i].gameObject.SetActive(false);
        }
    }

    public void PlayTweenToBig(Transform tip)
    {
        // Two 0.5 s steps chained by OnComplete: the tip grows to scale 1, then PlayTweenToSmall
        // scales it to 1.2 and deactivates it, so the tip ends hidden at scale 1.2.
        tip.transform.DOScale(1f, 0.5f).SetEase(Ease.InOutCirc).OnComplete(() => {
            PlayTweenToSmall(tip);
        }).Play();
    }
    public void PlayTweenToSmall(Transform tip)
    {
        tip.transform.DOScale(1.2f, 0.5f).SetEase(Ease.InOutCirc).OnComplete(() =>
        {
            tip.gameObject.SetActive(false);
        }).Play();
    }

    protected override void Init()
    {
    }

    protected override void UnInit()
    {
    }
}
