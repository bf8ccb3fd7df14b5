/*
 * Pause panel that shows an interstitial ad each time it is enabled. Back and restart both reset
 * the shared score and enemy count and restore the time scale. Both then reload the scene for the
 * saved current level. Back returns to the main panel. Restart keeps the game panel, clears tips
 * and the score text, and one second later runs Loadend to resume play. The game button only
 * restores time and hides the panel. Listeners are added once in Start, so repeated enabling does
 * not stack them.
 */
using UnityEngine;
using UnityEngine.UI;
using Pellavan;
using welvabex;
using UnityEngine.SceneManagement;
using DG.Tweening;
using HedgehogTeam.EasyTouch;
public class XR_PausePanel : MonoBehaviour
{
    public Button backBtn;
    public Button reStartBtn;
    public Button gameBtn;
    XR_GameData gameData;
    private void OnEnable()
    {
        // Runs on every enable, so each pause shows an interstitial.
        BelvoLor.openAd(Singleton<Const>.Instance.AdList[CAdspot.Interstitial]);
    }
    private void Start()
    {
        // Cached once in Start. The level read by both reload handlers is read from this object at
        // click time.
        gameData = Singleton<XR_DataManager>.Instance.data;
        backBtn.onClick.AddListener(() =>
        {
            MonoSingleton<XR_GamePanel>.Instance.currentPart = 1;
            AudioManager.Instance.PlaySound(11, 1);
            // Restores normal time so the reloaded scene runs.
            Time.timeScale = 1;
            MonoSingleton<XR_GamePanel>.Instance.currentScore = 0;
            MonoSingleton<XR_MainPanel>.Instance.enemyCount = 0;
            MonoSingleton<XR_MainPanel>.Instance.MainPanelCol(true);
            MonoSingleton<XR_MainPanel>.Instance.gamePanel.SetActive(false);
            // Levels 1 to 10 load "LV_n". Above 10, the scene is "LV" + (level - 10). Above 40 it
            // cycles: level 45 gives 12 + 35 % 15 = LV17, and level 70 gives LV12.
            if (gameData.currentLv <= 10)
            {
                SceneManager.LoadScene("LV_" + gameData.currentLv);
            }
            else
            {

                if (gameData.currentLv - 10 > 30)
                {
                    int sceneNumber = 12 + (gameData.currentLv - 10) % 15;
                    SceneManager.LoadScene("LV" + sceneNumber);
                }
                else
                {
                    SceneManager.LoadScene("LV" + (gameData.currentLv - 10));
                }
            }


            System.GC.Collect();
            gameObject.SetActive(false);
        });
        // Unlike back, this keeps the game view. It resets the part, score text and enemy tips
        // before the reload.
        reStartBtn.onClick.AddListener(() =>
        {
            MonoSingleton<XR_GamePanel>.Instance.currentPart = 1;
            MonoSingleton<XR_GamePanel>.Instance.ClearEnemyTip();
            AudioManager.Instance.PlaySound(11, 1);
            Time.timeScale = 1;
            gameObject.SetActive(false);
            MonoSingleton<XR_MainPanel>.Instance.enemyCount = 0;
            MonoSingleton<XR_GamePanel>.Instance.currentScore = 0;
            MonoSingleton<XR_GamePanel>.Instance.currentScoreTxt.text = MonoSingleton<XR_GamePanel>.Instance.currentScore.ToString();
            MonoSingleton<XR_GamePanel>.Instance.CloseTip();
            if (gameData.currentLv <= 10)
            {
                SceneManager.LoadScene("LV_" + gameData.currentLv);
            }
            else
            {

                if (gameData.currentLv - 10 > 30)
                {
                    int sceneNumber = 12 + (gameData.currentLv - 10) % 15;
                    SceneManager.LoadScene("LV" + sceneNumber);
                }
                else
                {
                    SceneManager.LoadScene("LV" + (gameData.currentLv - 10));
                }
            }


            System.GC.Collect();
            // Invoke counts scaled time, which the line above set to 1. Loadend therefore runs
            // about one second later.
            Invoke("Loadend", 1);
        });
        // Resumes the current run with no reload and no state reset.
        gameBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySound(11, 1);
            Time.timeScale = 1;
            gameObject.SetActive(false);
        });
    }
    /// <summary>
    /// Marks XR_GameCol as playing again and calls Info on the player's XR_NewPlayerCol component.
    /// </summary>
    private void Loadend()
    {
        MonoSingleton<XR_GameCol>.Instance.isPlaying = true;
        MonoSingleton<XR_GameCol>.Instance.Player.GetComponent<XR_NewPlayerCol>().Info();
    }
}
