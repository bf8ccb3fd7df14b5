/*
 * Runs the main menu. Each time it is enabled it loads the save data, shows coins and the
 * three-step level progress, opens the ad at AdList[5], applies the saved sound setting, and
 * decides whether the weapon and red packet buttons appear. HB_Col turns the red packet switch
 * into the saved data.isOpenRedPacket flag, which XR_GamePanel reads later. Start wires the sound,
 * skin and weapon buttons once. StartGame hands control to the game HUD and XR_GameCol, and
 * XR_PassPanel brings the menu back through MainPanelCol.
 */
using DG.Tweening;
using lygame;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public class XR_MainPanel : MonoSingleton<XR_MainPanel>
{
    public Text coinCountTxt;
    public Button soundBtn;
    public Button skinBtn;
    public Button startBtn;

    public Button changeWeaponBtn;

    public Button btnLingHB;
    public Button btnTX;

    public Image jindu;
    public Transform[] lvTips;
    public GameObject skinPanel;
    public GameObject gamePanel;
    public GameObject pausePanel;
    public GameObject passPanel;
    public GameObject revivePanel;
    public GameObject changWeaponPanel;

    public GameObject imgHB;

    /// <summary>
    /// Reset to 0 here and by XR_PassPanel. XR_PassPanel multiplies it by 2 and 4 to get its star
    /// thresholds.
    /// </summary>
    public int enemyCount;

    public Animator shouzhiAnimator;

    private XR_GameData data;
    /// <summary>
    /// Stores the last currentLv % 3. UpdateLvUI's parameter of the same name hides this field
    /// inside that method.
    /// </summary>
    private int index;
    private void ActiveAnima()
    {
        // Called by Invoke one second after Start, so the hand animation begins after that delay.
        shouzhiAnimator.enabled = true;
    }
    private void OnEnable()
    {
        data = Singleton<XR_DataManager>.Instance.data;
        coinCountTxt.text = data.coinsCount + "";
        UpdateLvInfo();
        enemyCount = 0;
        LyAds.openAd(Singleton<Const>.Instance.AdList[5]);

        // Applies the saved sound setting. Child 0 of the button shows when sound is on, child 1
        // when it is off, and music volume is set to match.
        if (!data.isSound)
        {
            soundBtn.transform.GetChild(0).gameObject.SetActive(false);
            soundBtn.transform.GetChild(1).gameObject.SetActive(true);
            AudioManager.Instance.ChangeMusicVolume(0);
        }
        else
        {
            soundBtn.transform.GetChild(0).gameObject.SetActive(true);
            soundBtn.transform.GetChild(1).gameObject.SetActive(false);
            AudioManager.Instance.ChangeMusicVolume(1);
        }

        // The weapon button shows only if the AdList[7] ad is ready when the menu is enabled.
        // XR_PassPanel checks the same ad before it opens the weapon panel.
        if(LyAds.isAdReady(Singleton<Const>.Instance.AdList[7]))
        {
            changeWeaponBtn.gameObject.SetActive(true);
        }
        else
        {
            changeWeaponBtn.gameObject.SetActive(false);
        }

        HB_Col();
    }

    /// <summary>
    /// 红包判断
    /// </summary>
    public void HB_Col()
    {
        // The saved flag is true only when allMoney is below maxMoney and the loader's switch is
        // on. Once allMoney reaches the cap, the flag turns false on every later check.
        if (Singleton<XR_DataManager>.Instance.data.allMoney < Singleton<Const>.Instance.maxMoney
                    && XR_GameLoder.isOpenRedPacket == true)
        {
            Singleton<XR_DataManager>.Instance.data.isOpenRedPacket = true;
        }
        else
        {
            Singleton<XR_DataManager>.Instance.data.isOpenRedPacket = false;
        }

        // Shows the new-player red packet only when the flag is on, isFirstRedPacket is still
        // false and the hongbao_game ad is ready.
        if (Singleton<XR_DataManager>.Instance.data.isOpenRedPacket == true && Singleton<XR_DataManager>.Instance.data.isFirstRedPacket == false
                 && LyAds.isAdReady("hongbao_game"))
        {
            RedPacketPanelCol.Instance.ActiveRedPanel(RedTypes.newPeopleRed, null);
        }

        // Saves right after the flag update so the new value is stored.
        Singleton<XR_DataManager>.Instance.SaveByJson();

        // Runs the money cap test again and reads the fresh flag, so the claim button, the
        // withdraw button and the icon always show or hide together.
        if (Singleton<XR_DataManager>.Instance.data.allMoney >= Singleton<Const>.Instance.maxMoney
            || Singleton<XR_DataManager>.Instance.data.isOpenRedPacket == false)
        {
            btnLingHB.gameObject.SetActive(false);
            btnTX.gameObject.SetActive(false);
            imgHB.SetActive(false);
        }
        else
        {
            btnLingHB.gameObject.SetActive(true);
            btnTX.gameObject.SetActive(true);
            imgHB.SetActive(true);
        }
    }

    private void Start()
    {
        // Keeps the hand animation off for its first second.
        shouzhiAnimator.enabled = false;
        Invoke("ActiveAnima", 1);

        soundBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySound(11);

            // Flips the saved setting, swaps the icons and sets music volume to 0 or 1, then saves
            // at once.
            if (data.isSound)
            {
                data.isSound = false;
                soundBtn.transform.GetChild(0).gameObject.SetActive(false);
                soundBtn.transform.GetChild(1).gameObject.SetActive(true);
                AudioManager.Instance.ChangeMusicVolume(0);
            }
            else
            {
                data.isSound = true;
                soundBtn.transform.GetChild(0).gameObject.SetActive(true);
                soundBtn.transform.GetChild(1).gameObject.SetActive(false);
                AudioManager.Instance.ChangeMusicVolume(1);
            }

            Singleton<XR_DataManager>.Instance.SaveByJson();
            

        });

        skinBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySound(11);
            skinPanel.SetActive(true);
        });

        changeWeaponBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySound(11);
            changWeaponPanel.SetActive(true);
        });

        // Unity runs OnEnable before Start, so this repeats the new-player check that HB_Col
        // already made during the first enable.
        if (Singleton<XR_DataManager>.Instance.data.isOpenRedPacket == true && Singleton<XR_DataManager>.Instance.data.isFirstRedPacket == false
                   && LyAds.isAdReady("hongbao_game"))
        {
            RedPacketPanelCol.Instance.ActiveRedPanel(RedTypes.newPeopleRed, null);
        }
    }

    public void StartGame()
    {
        // When its parent is active, activating the HUD runs its OnEnable first, which refreshes
        // score, coins and level markers before XR_GameCol.StartGame is called.
        gamePanel.SetActive(true);
        this.gameObject.SetActive(false);
        MonoSingleton<XR_GameCol>.Instance.StartGame();
    }

    public void UpdateLvInfo()
    {
        // Uses the same grouping as XR_GamePanel.UpdateLvInfo. Level 5 gives index 2: labels start
        // at 4, the fill is 0.5 and the second marker is current.
        index = data.currentLv % 3;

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
    /// <summary>
    /// 控制主界面显示
    /// </summary>
    /// <param name="isOpen"></param>
    public void MainPanelCol(bool isOpen)
    {
        // XR_PassPanel calls this with true to reopen the menu, which runs OnEnable again.
        this.gameObject.SetActive(isOpen);
    }

    protected override void Init()
    {
    }

    protected override void UnInit()
    {
    }
}
