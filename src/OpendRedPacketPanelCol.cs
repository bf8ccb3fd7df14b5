/*
 * Pays out and shows an opened red packet. ActiveOpendRedPanel first activates the panel, which
 * runs OnEnable and fills data. It then takes the next amount from a fixed payout table, adds it
 * to the saved total, saves, and shows the packet style for the given type. The panel passed in is
 * kept and shown again on close, and closing also sets Time.timeScale back to 1.
 */
using UnityEngine;
using UnityEngine.UI;

//领取红包后弹出弹窗
public class OpendRedPacketPanelCol : MonoBehaviour {

    public static OpendRedPacketPanelCol Instance;

    public Transform RedPacketTypes;

    /// <summary>
    /// Payouts are taken in order, one per opening, with data.redPacket_Index as the position; the
    /// index is saved, so the sequence carries on across sessions.
    /// </summary>
    float[] money = new float[41] { 3.08f, 1, 0.65f, 0.43f, 0.55f, 0.31f, 0.08f, 0.36f, 0.23f, 0.46f, 0.48f, 0.18f
 ,0.2f, 0.27f,0.15f, 0.17f,0.18f,0.09f,0.10f, 0.11f, 0.08f,
0.32f, 0.06f, 0.08f, 0.11f, 0.05f, 0.09f, 0.31f, 0.08f, 0.36f, 0.23f,
0.32f,0.33f,0.16f,0.20f,0.26f,0.14f,0.16f,0.17f,0.09f,0.10f};

    public RedTypes redTypes;
    public Text txtMoney;

    public Button btnClose;

    XR_GameData data;
    void Awake () {
        Instance = this;
        gameObject.SetActive(false);
        btnClose.onClick.AddListener(CloseClick);
    }
    void CloseClick()
    {
        if (_panel)
        {
            _panel.SetActive(true);
        }
        gameObject.SetActive(false);
        Time.timeScale =1;
    }
    void OnEnable () {
        data = XR_DataManager.Instance.data;
        btnClose.transform.localScale = Vector3.one;
    }
    GameObject _panel;
    public void ActiveOpendRedPanel (RedTypes types, GameObject panel = null)
    {
        _panel = panel;
        // Activating first matters: OnEnable assigns data, and the next line reads it.
        gameObject.SetActive(true);
        float money2 = (float)data.allMoney;
        float money_Get = 0;
        AudioManager.Instance.PlaySound(13);
        // There are three tiers. Below 18 the table is used, or 0.01 once all 41 entries are
        // spent. From 18 up to maxMoney each opening gives 0.01. At or above maxMoney, money_Get
        // stays 0. Example: with allMoney at 18.5, the player gets 0.01 and the total becomes
        // 18.51.
        if (money2 < 18)
        {
            if (data.redPacket_Index < money.Length)
            {
                 money_Get = money[data.redPacket_Index];
                data.redPacket_Index++;
              }
            else
            {
           
                money_Get = 0.01f;
            }
          
        }
         else if(money2>= 18 && money2 < Const.Instance.maxMoney)
        {
           
            money_Get = 0.01f;
        }
        txtMoney.text = money_Get.ToString("f2") + "元";
        data.allMoney += money_Get;

        //关闭打开红包
        if (data.allMoney >= Const.Instance.maxMoney)
        {
            data.isOpenRedPacket = false;
        }
       
        XR_DataManager.Instance.SaveByJson();
         


        // Children 0, 1 and 2 of RedPacketTypes are the styles for newPeopleRed, xjRed and xyRed.
        // All are hidden first so that only the matching one shows; any other type shows none.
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

}
