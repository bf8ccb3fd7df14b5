/*
 * Skin shop panel. On enable it shows the coin total and selects the equipped skin. It marks
 * unowned slots and shows the get-coins button only if a gift video is ready. Skin slots
 * (XR_SkinBtnItems) set currentId and call ChangeSkinModel, ChooseCol and BtnCol. Buying uses
 * currentId and spends coins from the shared XR_GameData. It then equips the skin, saves and calls
 * ChangePlayer. Without enough coins, a tip floats up and hides. A rewarded video flies a coin
 * icon to the counter and then credits 500 coins. Indexes in skinList, skinPos and data.skinList
 * must line up one-to-one.
 */
using UnityEngine;
using UnityEngine.UI;
using lygame;
using Pellavan;
using DG.Tweening;
using welvabex;
public class XR_SKinPanel : MonoBehaviour
{
    public Button buySkinBtn;
    public Button getCoinBtn;
    public Button backBtn;
    public Text coinCount;
    public Text priceTxt;
    public int currentId;
    public Transform skinList;
    public Transform chooseImg;
    public Transform tipTxt;
    public Transform coinImg;
    public Transform skinPos;
    XR_GameData data;
    private void OnEnable()
    {
        data = Singleton<XR_DataManager>.Instance.data;
        coinCount.text = data.coinsCount + "";
        // Starts the selection on the equipped skin, so BuySkinByCoins acts on it until a slot is
        // clicked.
        currentId = data.currentSkinID;
        coinImg.gameObject.SetActive(false);
        UpdateSkinInfo();
        BtnCol(data.currentSkinID);
        if (BelvoLor.isAdReady(Singleton<Const>.Instance.AdList[CAdspot.VideoGiftAds]))
        {
            getCoinBtn.gameObject.SetActive(true);
        }
        else
        {
            getCoinBtn.gameObject.SetActive(false);
        }
    }
    private void Start()
    {
        backBtn.onClick.AddListener(() =>
        {
            AudioManager.Instance.PlaySound(11, 1);
            MonoSingleton<XR_MainPanel>.Instance.MainPanelCol(true);
            gameObject.SetActive(false);
        });
        buySkinBtn.onClick.AddListener(() => BuySkinByCoins());
        getCoinBtn.onClick.AddListener(() => TrySkinByAds());
    }
    public void UpdateSkinInfo()
    {
        // Child 1 of each slot is shown only for skins not owned. The chosen marker and the model
        // under skinPos follow currentId.
        for (int i = 0; i < skinList.childCount; i++)
        {
            if (data.skinList[i])
            {
                skinList.GetChild(i).GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                skinList.GetChild(i).GetChild(1).gameObject.SetActive(true);
            }
            if (i == currentId)
            {
                chooseImg.SetParent(skinList.GetChild(i));
                chooseImg.localPosition = Vector3.zero;
                skinPos.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                skinPos.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Only changes which model shows. Ownership, the chosen marker and the saved skin stay as they
    /// were.
    /// </summary>
    public void ChangeSkinModel(int id)
    {
        for (int i = 0; i < skinList.childCount; i++)
        {
            if (i == id)
            {
                skinPos.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                skinPos.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
    private void BuySkinByCoins()
    {
        AudioManager.Instance.PlaySound(11, 1);
        // Prices are offset by one, so skin 3 costs priceList[2]. Skin 0 has no price entry.
        if (data.coinsCount >= data.priceList[currentId - 1])
        {
            data.coinsCount -= data.priceList[currentId - 1];
            coinCount.text = data.coinsCount + "";
            // Owning and equipping happen together. The panel is refreshed before the save, and
            // ChangePlayer then swaps the in-game model.
            data.skinList[currentId] = true;
            data.currentSkinID = currentId;
            UpdateSkinInfo();
            BtnCol(currentId);
            Singleton<XR_DataManager>.Instance.SaveByJson();
            MonoSingleton<XR_GameCol>.Instance.ChangePlayer();
        }
        else
        {
            tipTxt.gameObject.SetActive(true);
            tipTxt.localPosition = Vector3.zero;
            // The tip restarts at the local origin and rises to 5 above this panel's local y over
            // one second, then hides.
            tipTxt.DOLocalMoveY(transform.localPosition.y + 5f, 1f).SetEase(Ease.OutCirc).OnComplete(delegate ()
            {
                tipTxt.gameObject.SetActive(false);
            });
        }
    }
    public void BtnCol(int id)
    {
        // Owned skins hide the buy button. Otherwise it shows priceList[id - 1], the same price
        // BuySkinByCoins charges.
        if (data.skinList[id])
        {
            buySkinBtn.gameObject.SetActive(false);
        }
        else
        {
            buySkinBtn.gameObject.SetActive(true);
            priceTxt.text = (data.priceList[id - 1]).ToString();
        }
    }
    /// <summary>
    /// Moves only the chosen marker. BtnCol and UpdateSkinInfo handle the rest.
    /// </summary>
    public void ChooseCol(int id)
    {
        chooseImg.SetParent(skinList.GetChild(id));
        chooseImg.localPosition = Vector3.zero;
    }
    private void TrySkinByAds()
    {
        AudioManager.Instance.PlaySound(11, 1);
        OpenAdResultCallback openAdCallback = (bool isSuccess) =>
        {
            if (!isSuccess)
            {
                LyGames.showToast("暂无视频广告，请稍后再试");
            }
        };
        // Coins are credited only when the fly-in tween finishes. If no reward is given, the
        // balance stays the same.
        OnAdCloseCallback closeAdCallback = (bool isReward) =>
        {
            if (isReward)
            {
                coinImg.gameObject.SetActive(true);
                coinImg.position = getCoinBtn.transform.position;
                coinImg.transform.DOMove(coinCount.transform.position, 1f).SetEase(Ease.InOutCirc).OnComplete(() =>
                {
                    // Adds 500 coins and saves. The coin text on this panel and the main panel
                    // both update, so they match.
                    data.coinsCount += 500;
                    coinCount.text = data.coinsCount + "";
                    Singleton<XR_DataManager>.Instance.SaveByJson();
                    MonoSingleton<XR_MainPanel>.Instance.coinCountTxt.text = data.coinsCount + "";
                });
            }
        };
        BelvoLor.openAd(Singleton<Const>.Instance.AdList[CAdspot.VideoGiftAds], openAdCallback, closeAdCallback);
    }
}
