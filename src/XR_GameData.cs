/*
 * Save state that XR_DataManager writes as JSON: level, money, red-packet progress, coins, chosen
 * skin and weapon, sound and vibration switches, and the skin ownership and price lists. The
 * constructor supplies the values for a new save.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class XR_GameData  {
    public int currentLv;
    public double allMoney;

    public int redPacket_Index;
    public bool isOpenRedPacket;

    //新手红包第一次
    public bool isFirstRedPacket;

    //新关卡
    public bool isNewLv;

    //金币
    public int coinsCount;

    //皮肤
    public int currentSkinID;
    //武器
    public int currentWeaponID;

    //声音
    public bool isSound;
    //震动
    public bool isShake;


    //购买石头
    public int currentBuyCoinsId;
    //皮肤购买列表
    public List<bool> skinList;
    //金币价格
    public List<int> priceList;
    /// <summary>
    /// A new save starts at level 1 with weapon 2, sound and vibration on, eight skin slots with
    /// only the first owned, and five prices.
    /// </summary>
    public XR_GameData()
    {
        currentLv = 1;
        isNewLv = true;
        
        currentWeaponID = 2;
        isSound = true;
        isShake = true;
        //皮肤
        skinList = new List<bool>() { true, false , false ,false ,false ,false, false, false }; //状态
        //需要的钥匙
        priceList = new List<int>() { 1500, 3000, 5000, 10000,10000 };  //价格
    }
   
}
