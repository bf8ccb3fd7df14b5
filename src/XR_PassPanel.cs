/*
 * Shows the level-complete screen. On enable it hides the game HUD, awards coins from the score by
 * a star rule, shows the level progress and opens the ad at AdList[4]. The star rule compares
 * XR_GamePanel.currentScore with XR_MainPanel.enemyCount, so both must still hold the finished
 * level's values when this panel is enabled. Watching the rewarded ad adds twice the prize and
 * saves. OpenNextGame resets the shared per-level state, reopens the main menu, hides this panel
 * and loads the scene chosen from the level number.
 */
using DG.Tweening;
using lygame;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class XR_PassPanel : MonoBehaviour
{
    public Transform[] lvTips;
    public GameObject[] stars;
    public Text currentScoreTxt;
    public Text coinCountTxt;
    public Text prizeCountTxt;
    public Image jindu;
    public Image scoreJindu;
    public Button getCoinByAdsBtn;
    public Button nextGameBtn;

    private int enemyCount;

    private XR_GameData data;
    /// <summary>
    /// Coins won this level: 10, 25 or 40, set by UpdateScoreInfo. The ad reward adds twice this
    /// amount again.
    /// </summary>
    private int prizeCount;

    private void OnEnable()
    {
        data = Singleton<XR_DataManager>.Instance.data;
        // Set before UpdateScoreInfo adds the prize, so the text shows the coin count from before
        // this level's reward.
        coinCountTxt.text = data.coinsCount + "";
        currentScoreTxt.text = MonoSingleton<XR_GamePanel>.Instance.currentScore.ToString();
        prizeCount = 0;
        MonoSingleton<XR_MainPanel>.Instance.gamePanel.SetActive(false);

        if (LyAds.isAdReady(Singleton<Const>.Instance.AdList[0]))
            getCoinByAdsBtn.gameObject.SetActive(true);
        else
            getCoinByAdsBtn.gameObject.SetActive(false);

        UpdateScoreInfo();
        UpdateLvInfo();

        LyAds.openAd(Singleton<Const>.Instance.AdList[4]);
    }

    

    private void Start()
    {
        getCoinByAdsBtn.onClick.AddListener(GetCoinByAds);
        nextGameBtn.onClick.AddListener(OpenNextGame);
    }

    /// <summary>
    /// Uses the same marker layout as XR_GamePanel.UpdateLvInfo.
    /// </summary>
    public void UpdateLvInfo()
    {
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
    private void GetEnemyCount()
    {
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

    private void UpdateScoreInfo()
    {
        enemyCount = MonoSingleton<XR_MainPanel>.Instance.enemyCount;
        // Declared as a float so the division below is done in floating point. With 5 enemies the
        // bar is full at 20 points, and a score of 8 fills 0.4 of it.
        float maxScore = enemyCount * 4;
        scoreJindu.fillAmount = MonoSingleton<XR_GamePanel>.Instance.currentScore / maxScore;
        // Thresholds are 2× and 4× the enemy count. With 5 enemies, a score below 10 gives one
        // star and 10 coins, 10 to 19 gives two stars and 25 coins, and 20 or more gives three
        // stars and 40 coins. With 0 enemies only the last test passes, so the result is three
        // stars.
        if (MonoSingleton<XR_GamePanel>.Instance.currentScore < enemyCount * 2)
        {
            stars[0].SetActive(true);
            stars[1].SetActive(false);
            stars[2].SetActive(false);
            prizeCount = 10;
            prizeCountTxt.text = "10";
            // The prize is added to data each time the panel is enabled, but this method does not
            // save it.
            data.coinsCount += prizeCount;
        }
        else if (MonoSingleton<XR_GamePanel>.Instance.currentScore >= enemyCount * 2 && MonoSingleton<XR_GamePanel>.Instance.currentScore < enemyCount * 4)
        {
            prizeCount = 25;
            prizeCountTxt.text = "25";
            data.coinsCount += prizeCount;
            stars[0].SetActive(true);
            stars[1].SetActive(true);
            stars[2].SetActive(false);
        }
        else if (MonoSingleton<XR_GamePanel>.Instance.currentScore >= enemyCount * 4)
        {
            prizeCount = 40;
            prizeCountTxt.text = "40";
            data.coinsCount += prizeCount;
            stars[0].SetActive(true);
            stars[1].SetActive(true);
            stars[2].SetActive(true);
        }
    }

    //播放视频广告
    void GetCoinByAds()
    {
        AudioManager.Instance.PlaySound(11);
        OpenAdResultCallback callback = (isSuccess) => {
            if (!isSuccess)
            {
                LyGames.showToast("暂无视频广告，请稍后再试");
            }
        };
        OnAdCloseCallback closeCallback = (isReward) => {
            if (isReward)
            {
                // Adds prizeCount*2 on top of the prize already given, so a prize of 25 becomes 75
                // in all, then saves and moves on. Without a reward the panel stays open.
                data.coinsCount+=prizeCount*2;
                Singleton<XR_DataManager>.Instance.SaveByJson();
                OpenNextGame();
            }
        };
        LyAds.openAd(Singleton<Const>.Instance.AdList[0], callback, closeCallback);
    }

    private void OpenNextGame()
    {
        // Resets the per-level state shared with XR_GamePanel and XR_MainPanel before the menu
        // reopens.
        MonoSingleton<XR_GamePanel>.Instance.currentPart = 1;
        AudioManager.Instance.PlaySound(11);
        MonoSingleton<XR_MainPanel>.Instance.enemyCount = 0;
        MonoSingleton<XR_GamePanel>.Instance.currentScore = 0;
        // Reopening the menu runs its OnEnable, which opens its ad and calls HB_Col.
        MonoSingleton<XR_MainPanel>.Instance.MainPanelCol(true);
        // The weapon panel is offered from level 2 onward, and only when its ad is ready.
        if (data.currentLv > 1 && LyAds.isAdReady(Singleton<Const>.Instance.AdList[7]))
        {
            MonoSingleton<XR_MainPanel>.Instance.changWeaponPanel.SetActive(true);
        }

        this.gameObject.SetActive(false);

        // Levels 1–10 load "LV_n". Levels 11–40 load "LV1" to "LV30". Above 40, scenes cycle from
        // "LV12" to "LV26", fifteen scenes, so every third one stays a big level: level 41 loads
        // LV13, level 59 loads LV16, and level 70 loads LV12.
        if (data.currentLv <= 10)
        {
            SceneManager.LoadScene("LV_" + data.currentLv);
        }
        else
        {
            if ((data.currentLv - 10) > 30)
            {
                int sceneNumber = 12 + (data.currentLv - 10) % 15;
                SceneManager.LoadScene("LV" + sceneNumber);
            }
            else
            {
                SceneManager.LoadScene("LV" + (data.currentLv - 10));
            }
        }

        // LoadScene finishes in the next frame, so this collection runs before the new scene has
        // loaded.
        System.GC.Collect();
    }

    private void Loadend()
    {
        // Restarts play and calls Info on the player's XR_NewPlayerCol.
        MonoSingleton<XR_GameCol>.Instance.isPlaying = true;
        MonoSingleton<XR_GameCol>.Instance.Player.GetComponent<XR_NewPlayerCol>().Info();
    }
}
