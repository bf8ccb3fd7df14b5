/*
 * Shows an unopened red packet of a given type and opens it through a rewarded ad. ActiveRedPanel
 * stores the type and the panel to restore, then shows the matching style child. Tapping open
 * calls lygame.LyAds.openAd. If the ad fails to load, only a toast is shown. Only a rewarded close
 * passes the type and the stored panel on to OpendRedPacketPanelCol and hides this panel. Closing
 * without opening sets Time.timeScale back to 1 and shows the stored panel again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class RedPacketPanelCol : MonoBehaviour {

    public static RedPacketPanelCol Instance;
   

    public Button btnOpen;
    public Button btnClose;
    public Transform RedPacketTypes;
    public RedTypes redTypes;
    void Awake () {
        Instance = this;
        gameObject.SetActive(false);
    }
    void OnEnable () {

        // Removing each listener before adding it keeps one handler per button, even though
        // OnEnable runs every time the panel is shown.
        btnOpen.onClick.RemoveListener(OpenRedPacketClick);
        btnClose.onClick.RemoveListener(BtnClose);
        btnOpen.onClick.AddListener(OpenRedPacketClick);
        btnClose.onClick.AddListener(BtnClose);

        // The close button starts hidden and grows over two seconds. SetUpdate(true) makes the
        // tween ignore Time.timeScale, so it still plays while the game is paused.
        btnClose.transform.localScale = Vector3.zero;
        btnClose.transform.DOScale(Vector3.one, 2f).SetEase(Ease.InExpo).SetUpdate(true);
    

    }
    void BtnClose()
    {
        gameObject.SetActive(false);
        Time.timeScale = 1;

        if (_panel)
        {
            _panel.SetActive(true);
        }
    }

    GameObject _panel;
    public void ActiveRedPanel (RedTypes types, GameObject panel = null)
    {
        AudioManager.Instance.PlaySound(12);
        gameObject.SetActive(true);
        _panel = panel;
        // Kept in a field because the ad close callback reads it later.
        redTypes = types;

        foreach (Transform item in RedPacketTypes)
        {
            item.gameObject.SetActive(false);
        }
        switch (types)
        {
            case RedTypes.newPeopleRed:
                RedPacketTypes.GetChild(0).gameObject.SetActive(true);
                break;
            case RedTypes.xjRed:
                RedPacketTypes.GetChild(1).gameObject.SetActive(true);


                break;
            case RedTypes.xyRed:
                RedPacketTypes.GetChild(2).gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }
    void OpenRedPacketClick()
    {
        lygame.OpenAdResultCallback resultCallback = (isSuccess) => {
            if (!isSuccess)
            {
                lygame.LyGames.showToast("暂无视频广告，请稍后再试");
            }
        };

        // 关闭回调
        lygame.OnAdCloseCallback closeCallback = (isReward) => {
            
            if (isReward)
            {
                if (redTypes == RedTypes.newPeopleRed)
                {
                    // The newcomer packet is marked as taken, and saved, only after a rewarded
                    // view.
                    XR_DataManager.Instance.data.isFirstRedPacket = true;
                    XR_DataManager.Instance.SaveByJson();
                }
                OpendRedPacketPanelCol.Instance.ActiveOpendRedPanel(redTypes, _panel);
                gameObject.SetActive(false);
            }
        };
        lygame.LyAds.openAd("hongbao_game", resultCallback, closeCallback);
    }
}
