/*
 * Revive panel that gives the player ten seconds to watch a rewarded video before the run is given
 * up. Each enable resets the countdown, hides the game panel and opens an ad. Reaching zero or
 * pressing give up resets shared score state. It then reloads the current level's scene with the
 * level-to-scene mapping also used by the pause panel. A rewarded video close restores the game
 * panel and calls ReviveEnd. A failed or unrewarded ad leaves the panel open and the countdown
 * running. The revive button can pulse between scales 1 and 0.85, and OnDisable puts its scale
 * back to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using lygame;
using Pellavan;
using welvabex;
using UnityEngine.SceneManagement;
using DG.Tweening;
public class XR_RevivePanel : MonoBehaviour
{
    public Button reviveBtn;
    public Button giveUpBtn;
    public Transform imgQuan;
    public Text JiShiTxt;
    private int time = 10;
    XR_GameData data;
    private void OnEnable()
    {
        data = Singleton<XR_DataManager>.Instance.data;
        // Resets the count for every showing. The coroutine below reads this field.
        time = 10;
        StartCoroutine("JiShi");
        MonoSingleton<XR_MainPanel>.Instance.gamePanel.SetActive(false);
        BelvoLor.openAd(Singleton<Const>.Instance.AdList[9]);
    }
    private void Start()
    {
        reviveBtn.onClick.AddListener(() => ReviveGameByAds());
        giveUpBtn.onClick.AddListener(() => GiveUpToRevive());
    }
    private void Update()
    {
        // Adds 2.5 degrees per frame with no delta time, so spin speed follows the frame rate.
        imgQuan.Rotate(Vector3.back * 2.5f);
    }
    IEnumerator JiShi()
    {
        JiShiTxt.text = time + "";
        while (time >= 0)
        {
            // Uses real time, so the countdown still runs if the time scale is 0.
            yield return new WaitForSecondsRealtime(1);
            time--;
            JiShiTxt.text = time + "";
            // After ten one-second waits the count reaches 0 and the run is given up
            // automatically.
            if (time == 0)
            {
                StopCoroutine("JiShi");
                GiveUpToRevive();
            }
        }
    }
    private void ReviveGameByAds()
    {
        AudioManager.Instance.PlaySound(11, 1);
        // If no video opens, only a toast appears and the countdown keeps going.
        OpenAdResultCallback openAdCallback = (bool isSuccess) =>
        {
            if (!isSuccess)
            {
                LyGames.showToast("暂无视频广告，请稍后再试");
            }
        };
        OnAdCloseCallback closeAdCallback = (bool isReward) =>
        {
            // When the video closes without a reward, the panel stays up.
            if (isReward)
            {
                MonoSingleton<XR_MainPanel>.Instance.gamePanel.SetActive(true);
                gameObject.SetActive(false);
                MonoSingleton<XR_GameCol>.Instance.ReviveEnd();
            }
        };
        BelvoLor.openAd(Singleton<Const>.Instance.AdList[CAdspot.VideoReviveAds], openAdCallback, closeAdCallback);
    }
    private void GiveUpToRevive()
    {
        MonoSingleton<XR_GamePanel>.Instance.currentPart = 1;
        AudioManager.Instance.PlaySound(11, 1);
        Time.timeScale = 1;
        MonoSingleton<XR_MainPanel>.Instance.MainPanelCol(true);
        MonoSingleton<XR_GamePanel>.Instance.currentScore = 0;
        MonoSingleton<XR_MainPanel>.Instance.enemyCount = 0;
        gameObject.SetActive(false);
        if (data.currentLv <= 10)
        {
            SceneManager.LoadScene("LV_" + data.currentLv);
        }
        else
        {
            // Levels past 40 cycle through LV12 to LV26. Level 25 loads LV15 directly.
            if (data.currentLv - 10 > 30)
            {
                int sceneNumber = 12 + (data.currentLv - 10) % 15;
                SceneManager.LoadScene("LV" + sceneNumber);
            }
            else
            {
                SceneManager.LoadScene("LV" + (data.currentLv - 10));
            }
        }
        System.GC.Collect();
    }

    /// <summary>
    /// Each tween starts the other when it completes, so once started the button pulses until
    /// tweens are killed.
    /// </summary>
    public void PlayTweenToBig()
    {
        reviveBtn.transform.DOScale(1f, 1.5f).SetEase(Ease.InOutCirc).OnComplete(() =>
        {
            PlayTweenToSmall();
        }).Play();
    }

    public void PlayTweenToSmall()
    {
        reviveBtn.transform.DOScale(.85f, 1.5f).SetEase(Ease.InOutCirc).OnComplete(() =>
        {
            PlayTweenToBig();
        }).Play();
    }
    void OnDisable()
    {
        // Puts back the full scale in case the panel closes mid-pulse.
        reviveBtn.transform.localScale = new Vector3(1, 1, 1);
    }
}
