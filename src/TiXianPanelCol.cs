/*
 * Withdrawal panel. Each time it is enabled, it shows the saved total in both amount texts and
 * selects the first of four fixed withdrawal amounts. Choosing an amount recolours every button
 * label, then moves the highlight image under the chosen button. The withdraw button only shows a
 * toast and logs a message.
 */
using UnityEngine;
using UnityEngine.UI;

public class TiXianPanelCol : MonoBehaviour {

    public static TiXianPanelCol Instance;

    public Button btnTXJL;
    public Button btnTX;
    public GameObject TXJLPanel;

    float[] moneyS = new float[4] {20, 30, 50, 80 };
    public Image imgChoose;
    public Transform TXJEBtns;
    public Text txtHBMoney;
    public Text txtCanTXMoney;

    float CurrentTXMoney;
    XR_GameData data;
    void Awake () {
        Instance = this;
        gameObject.SetActive(false);
    }
    void OnEnable () {
        data = XR_DataManager.Instance.data;
        btnTX.onClick.RemoveListener(TXbtnClick);
        btnTX.onClick.AddListener(TXbtnClick);

        txtHBMoney.text = data.allMoney.ToString("f2") + "元";
        txtCanTXMoney.text = data.allMoney.ToString("f2") + "元";
        ChooseTXMoneyBtnClick(0);
    }
    //选择提现
    public void ChooseTXMoneyBtnClick(int index)
    {
        // Labels are filled in child order from moneyS, so TXJEBtns is expected to hold at most
        // four buttons, matching 20, 30, 50 and 80.
        int i = 0;
        foreach (Transform item in TXJEBtns)
        {
            item.Find("txtMoney").GetComponent<Text>().text = " <color=#7686F3FF>" + moneyS[i].ToString("f1") + "元</color>  ";
            i++;
        }
        imgChoose.transform.SetParent(TXJEBtns.GetChild(index));
        // Moved to first sibling so the highlight draws behind the button's own children.
        imgChoose.transform.SetAsFirstSibling();
        imgChoose.transform.localPosition = Vector3.zero;
        TXJEBtns.GetChild(index).Find("txtMoney").GetComponent<Text>().text = " <color=#FFFFFFFF>" + moneyS[index].ToString("f1") + "元</color>  ";
        CurrentTXMoney= moneyS[index];
    }
    //提现申请
    void TXbtnClick()
    {
       
        lygame.LyGames.showToast("提现金额不足");
        print("提现金额不足");
    }

    
}
