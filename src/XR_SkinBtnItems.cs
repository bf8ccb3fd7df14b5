/*
 * Each skin slot button selects its skin in the panel and shows that model. An owned skin is also
 * equipped and saved, the chosen marker moves to it and the player swaps. An unowned skin only
 * updates the buy button with its price. The chosen marker stays on the last owned pick.
 */
using UnityEngine;
using UnityEngine.UI;
using Pellavan;
public class XR_SkinBtnItems : MonoBehaviour
{
    public int itemId;
    public XR_SKinPanel skinPanel;
    XR_GameData data;
    private void OnEnable()
    {
        data = Singleton<XR_DataManager>.Instance.data;
    }
    private void Start()
    {
        gameObject.GetComponent<Button>().onClick.AddListener(ChooseSkinClick);
    }
    private void ChooseSkinClick()
    {
        AudioManager.Instance.PlaySound(11, 1);
        skinPanel.currentId = itemId;
        skinPanel.ChangeSkinModel(itemId);
        // Owned skins are equipped right away. Unowned ones are only previewed until bought.
        if (data.skinList[itemId])
        {
            data.currentSkinID = itemId;
            Singleton<XR_DataManager>.Instance.SaveByJson();
            skinPanel.ChooseCol(itemId);
            skinPanel.BtnCol(itemId);
            MonoSingleton<XR_GameCol>.Instance.ChangePlayer();
        }
        else
        {
            skinPanel.BtnCol(itemId);
        }
    }
}
