/*
 * Panel for swapping the equipped weapon, using ids 1 to 3. Each time it opens it shows the two
 * ids that are not equipped on weaponBtns[0] and [1], and it records those ids in index1 and
 * index2. A rewarded ad on AdList[7] starts ChangeByRandom, which moves a highlight back and forth
 * between the two buttons. It then stores whichever id the highlight stops on, saves, rebuilds the
 * player and closes. The change button pulses in scale while the panel is open, and only when an
 * ad is ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class XR_ChangeWeaponPanel : MonoBehaviour
{
    public Button backBtn;
    public Button changeBtn;
    /// <summary>
    /// Each weapon button needs child 0 as a highlight, child 1 as the weapon image and child 2 as
    /// the name image.
    /// </summary>
    public Transform[] weaponBtns;
    XR_GameData data;
    /// <summary>
    /// Holds the candidate id while the highlight moves; it is written to data only when the roll
    /// ends.
    /// </summary>
    int currentId;
    int index1,index2;
    int currentIndex;
    int stepCount;

    private void OnEnable()
    {
        data = Singleton<XR_DataManager>.Instance.data;
        currentId = data.currentWeaponID;

        // The change button is offered only when the reward ad can be shown right now, so its
        // pulse starts only in that case.
        if (lygame.LyAds.isAdReady(Singleton<Const>.Instance.AdList[7]))
        {
            changeBtn.gameObject.SetActive(true);
            PlayTweenToBig();
        }
        else
        {
            changeBtn.gameObject.SetActive(false);
        }

        // Any highlight left over from an earlier roll is cleared before the new pair is shown.
        weaponBtns[0].GetChild(0).gameObject.SetActive(false);
        weaponBtns[1].GetChild(0).gameObject.SetActive(false);

        // Any id other than 1 or 2 falls to the else branch, which offers weapons 1 and 2.
        if (data.currentWeaponID==1)
        {
            weaponBtns[0].GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/img_" + 2);
            weaponBtns[0].GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/name_" + 2);
            weaponBtns[1].GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/img_" + 3);
            weaponBtns[1].GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/name_" + 3);
            index1 = 2;
            index2 = 3;
        }
        else if (data.currentWeaponID == 2)
        {
            weaponBtns[0].GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/img_" + 1);
            weaponBtns[0].GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/name_" + 1);
            weaponBtns[1].GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/img_" + 3);
            weaponBtns[1].GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/name_" + 3);
            index1 = 1;
            index2 = 3;
        }
        else
        {
            weaponBtns[0].GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/img_" + 1);
            weaponBtns[0].GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/name_" + 1);
            weaponBtns[1].GetChild(1).GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/img_" + 2);
            weaponBtns[1].GetChild(2).GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/name_" + 2);
            index1 = 1;
            index2 = 2;
        }

        // The new sprites can differ in size, so each image is resized to its sprite.
        weaponBtns[0].GetChild(1).GetComponent<Image>().SetNativeSize();
        weaponBtns[0].GetChild(2).GetComponent<Image>().SetNativeSize();
        weaponBtns[1].GetChild(1).GetComponent<Image>().SetNativeSize();
        weaponBtns[1].GetChild(2).GetComponent<Image>().SetNativeSize();
    }

    void Start()
    {
        backBtn.onClick.AddListener(() => {
            AudioManager.Instance.PlaySound(11);
            gameObject.SetActive(false);
        });

        // The listener is added once in Start, while the button contents are reset on every
        // enable.
        changeBtn.onClick.AddListener(ChangeWeapon);
    }


    void ChangeWeapon()
    {
        AudioManager.Instance.PlaySound(11);

        lygame.OpenAdResultCallback openCallBack = delegate (bool isSuccess)
        {
            // A failed open only shows a toast, and the weapon is kept.
            if (!isSuccess)
            {
                lygame.LyGames.showToast("暂无视频广告，请稍后再试");
            }
        };

        lygame.OnAdCloseCallback closeCallBack = delegate (bool isReward)
        {
            // The roll starts only if the ad closed with a reward, so a skipped ad changes
            // nothing.
            if (isReward)
            {
                StartCoroutine("ChangeByRandom");
            }
        };
        lygame.LyAds.openAd(Singleton<Const>.Instance.AdList[7], openCallBack, closeCallBack);
    }

    public IEnumerator ChangeByRandom()
    {
        currentIndex = 1;
        // Random.Range with ints excludes the upper bound, so there are 10 to 15 steps of 0.2 s
        // each.
        stepCount = Random.Range(10, 16);
      
            // currentIndex goes up before it is tested, so the last value is stepCount + 1. With
            // 10 steps it ends at 11, which is odd, and index1 wins. With 11 steps it ends at 12,
            // which is even, and index2 wins.
            while (currentIndex <= stepCount)
            {
                currentIndex++;
                if (currentIndex % 2 == 0)
                {
                    weaponBtns[0].GetChild(0).gameObject.SetActive(false);
                    weaponBtns[1].GetChild(0).gameObject.SetActive(true);
                    currentId = index2;
                }
                else
                {
                    weaponBtns[1].GetChild(0).gameObject.SetActive(false);
                    weaponBtns[0].GetChild(0).gameObject.SetActive(true);
                    currentId = index1;
                }
                yield return new WaitForSeconds(0.2f);
            }
            // The save and the player rebuild happen only after the last step, so closing the
            // panel early leaves the weapon as it was.
            data.currentWeaponID = currentId;
            Singleton<XR_DataManager>.Instance.SaveByJson(); 
            MonoSingleton<XR_GameCol>.Instance.ChangePlayer();                               
            gameObject.SetActive(false);
        StopCoroutine("PageOneByRandom");       
    }

    private void OnDisable()
    {
        // The pulse started in OnEnable stops with the panel, so enables do not stack pulses.
        changeBtn.transform.DOKill();
    }

    void TurnTurntable()
    {
    }
    public void PlayTweenToBig()
    {
        // The scale tween and PlayTweenToSmall call each other on completion, moving between 1 and
        // 0.85 every 1.5 s until DOKill in OnDisable ends the loop.
        changeBtn.transform.DOScale(1f, 1.5f).SetEase(Ease.InOutCirc).OnComplete(delegate ()
        {
            PlayTweenToSmall();
        }).Play();
    }

    public void PlayTweenToSmall()
    {
        changeBtn.transform.DOScale(0.85f, 1.5f).SetEase(Ease.InOutCirc).OnComplete(delegate ()
        {
            PlayTweenToBig();
        }).Play();
    }
}
