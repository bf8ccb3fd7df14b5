/*
 * Start-up object kept across scenes. Awake forces portrait mode and sets up the lygame SDK and
 * the leaderboard whether or not the signature check passes; a failed check only adds a toast. It
 * then starts GetText, which fetches a remote switch, sets the static isOpenRedPacket from it and
 * refreshes the main panel's red-packet display. A network error skips the switch and the refresh,
 * and either way the saved level's scene loads 0.2 seconds later. Leaderboard setup retries every
 * 60 seconds until it succeeds. On Android, the back key opens the SDK's exit dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;
public class XR_GameLoder : MonoBehaviour {

    /// <summary>
    /// Static switch read across scenes; it is separate from the saved XR_GameData.isOpenRedPacket.
    /// </summary>
    public static bool isOpenRedPacket;

    /// <summary>
    /// Shape of the switch response; only data is read.
    /// </summary>
    public struct ResultObj
    {
        public string code;
        public string data;
    }

    private XR_GameData gameData;

    private string _url;

    string projectID;
    private void Awake()
    {
        Screen.orientation = ScreenOrientation.Portrait;
        DontDestroyOnLoad(this);
        if (lygame.LyGames.checkSignature())
        {
            Init();
            print("SDK 初始化");
        }
        else
        {
            Init();
            lygame.LyGames.showToast("签名无效");
        }

        projectID = lygame.LyGames.getPrjectId();
        this._url = "https://game-switch.example/api/get_game_switch?game=YOUR_GAME_ID";
        Debug.Log(projectID);
        StartCoroutine("GetText");
        // This is assigned after StartCoroutine and is still in time, because GetText first waits
        // on the download and LoadNextScene runs later still.
        gameData = XR_DataManager.Instance.data;
    }
    void Start () {
        
    }
    void Init()
    {
        lygame.SdkLoader.init();

        QualitySettings.vSyncCount = 0;
        // vSync is turned off so that it does not hold the frame rate below the 120 target.
        Application.targetFrameRate = 120;
        InitRank();
    }
    void InitRank()
    {
        // Random.Range with ints excludes the maximum, so guest names end in a number from 1000 to
        // 9998.
        lygame.UserInfo userInfo = new lygame.UserInfo()
        {
            userName = "游客" + UnityEngine.Random.Range(1000, 9999),
            sex = 1,
            headImgUrl = 1 + "",
            score_all = 0 + "",
            score_week = 0 + ""
        };
        //设置用户资料(至少设置userName和headImgUrl)，如果不设置，排行榜自动显示的是匿名，头像是default头像。
        //headImgUrl即可以是头像的url，也可以是头像的编码。头像编码最后保存到数据库就是编码，头像为url保存到数据库为该url。这样设置有个好处，
        //如果是网络头像url，就可以自由的下载到本地使用，但是这样前端浏览器查询排行榜就不能访问到该url中转的图片（比如微信头像的url限制443访问端口），
        //所以可以采用编码的方式，通过下载的工具类中转。另外一种方式就是连接服务器下载到本地再上传到游戏数据度re服务器，但是这样会损耗服务器带宽和本地网络带宽，不建议使用。
        //设置用户资料(至少设置userName和headImgUrl)，如果不设置，排行榜自动显示的是匿名，头像是default头像。
        lygame.GameRank.setDefaultUserInfo(Const.Instance.modeId, userInfo);

        // Any non-zero code retries through UpdateRankInfoDelay, so failures repeat every 60
        // seconds until one succeeds.
        lygame.GameRank.updateRankInfo(Const.Instance.modeId, "all", (int retcode) =>
        {
            Debug.Log("UpdateRankInfo retCode: " + retcode);
            if (retcode != 0)
            {
                //如果初始化上榜失败，延迟一分钟再进行尝试初始化上榜数据
                StartCoroutine(UpdateRankInfoDelay());
            }
        });
    }
    //上榜初始化失败后延迟60s再次尝试初始化上榜
    IEnumerator UpdateRankInfoDelay()
    {
        yield return new WaitForSeconds(60f);
        InitRank();
    }
   
    /// <summary>
    /// Levels 1 to 10 use scenes LV_1 to LV_10, levels 11 to 40 use LV1 to LV30, and later levels
    /// cycle through LV12 to LV26. Example: level 41 gives 31, which is over 30, so 12 + 31 % 15 =
    /// 13 loads LV13. Level 55 gives 12 + 0, which loads LV12.
    /// </summary>
    void LoadNextScene()
    {
        if (gameData.currentLv <= 10)
        {
            SceneManager.LoadScene("LV_"+gameData.currentLv);
        }
        else
        {
            if (gameData.currentLv - 10 > 30)
            {
                int sceneNumber = 12+(gameData.currentLv - 10) % 15;
                SceneManager.LoadScene("LV"+sceneNumber);
            }
            else
            {
                SceneManager.LoadScene("LV" + (gameData.currentLv - 10));
            }
          
        }
    }
   
    IEnumerator GetText()
    {
        WWW getData = new WWW(_url);
        yield return getData;

        if (getData.error != null)
        {
            Debug.Log(getData.error);
        }
        else
        {

            // A body that is not the switch's JSON counts as an unknown answer: red packets off.
            var result = new ResultObj();
            try
            {
                result = JsonConvert.DeserializeObject<ResultObj>(getData.text);
            }
            catch (JsonException e)
            {
                Debug.Log(e.Message);
            }

            Debug.Log(result.data);

            // Only "1" turns red packets on. "0", any other value, and a failed parse that leaves
            // data null all keep them off.
            if (result.data == "0")
            {
                isOpenRedPacket = false;
            }
            else if (result.data == "1")
            {
                isOpenRedPacket = true;
            }
            else
            {
                isOpenRedPacket = false;
            }

            Debug.Log(isOpenRedPacket);

            // Reached only when the download succeeded.
            MonoSingleton<XR_MainPanel>.Instance.HB_Col();
        }
        // This sits outside the error check, so the level loads either way.
        Invoke("LoadNextScene", 0.2f);
    }
	// Update is called once per frame
	void Update () {
        if (Application.platform == RuntimePlatform.Android && Input.GetKeyDown(KeyCode.Escape))
        {
            OnGameExit();
        }
    }
    /// <summary>
    /// The game quits only when the player confirms in the SDK's exit dialog.
    /// </summary>
    public void OnGameExit()
    {
        lygame.LyGames.openExitGame((isConfirmExit) =>
        {
            if (isConfirmExit)
            {
                Application.Quit();
            }
        });

    }
}
