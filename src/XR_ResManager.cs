/*
 * Thin loaders over Unity's Resources API, each adding a fixed folder in front of the given name.
 * Single loads return null when nothing is found at the path, and the LoadAll methods return an
 * empty array. LoadDataConfig returns a TextAsset's raw bytes; XR_BinDataReader uses it to read
 * table data.
 */
using UnityEngine;
public class XR_ResManager : Singleton<XR_ResManager> {

    public GameObject LoadeGameObjectPrefabs(string name)
    {
        // The name is taken as a full path under Resources, with no folder added.
        return Resources.Load<GameObject>(name);
    }
    /// <summary>
    /// 根据皮肤名称加载皮肤
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public GameObject LoadGunSkin(string name)
    {
        return Resources.Load<GameObject>("Prefabs/GunSkin/" + name);
    }
    public GameObject LoadSkin(string name)
    {
        return Resources.Load<GameObject>("Prefabs/PlayerSkin/" + name);
    }
    public GameObject LoadWeapon(string WeaponName)
    {
        return Resources.Load<GameObject>("Prefabs/Weapon/" + WeaponName);
    }
    public Material LoadeMaterial(string name)
    {
        return Resources.Load<Material>("Materials/" + name);
    }
    public Sprite LoadSprits(string name)
    {
        return Resources.Load<Sprite>("UI/" + name);
    }
    //球的图片
    public Sprite[] LoadBallSprits()
    {
        // Returns every sprite found at this path, such as the slices of a sprite sheet.
        return Resources.LoadAll<Sprite>("UI/CS_BallSkin");
    }
    //皮肤切图
    public Sprite[] LoadGunSprits()
    {
        return Resources.LoadAll<Sprite>("UI/CS_GunSkin");
    }
    public Sprite[] LoadGunMaskSprits()
    {
        return Resources.LoadAll<Sprite>("UI/CS_ULockGunSkin");
    }
    public Sprite[] LoadGunBgSprits()
    {
        return Resources.LoadAll<Sprite>("UI/CS_GunSkin_Wai");
    }
    public Sprite[] LoadGunSkinSprits()
    {
        return Resources.LoadAll<Sprite>("UI/CS_GunSkin_Nei");
    }
    //子弹图
    public Sprite[] LoadBulletSkinSprits()
    {
        return Resources.LoadAll<Sprite>("UI/CS_ULockBallSkin");
    }
  
    //读取表格数据
    public byte[] LoadDataConfig(string path)
    {
        // When the asset is missing, both errors below are logged before null is returned.
        byte[] returnValue = null;
        var textAsset = Resources.Load<TextAsset>(path);
        if (textAsset != null)
        {
            returnValue = textAsset.bytes;
        }
        else
        {
            Debug.LogError("Cannot find data config, path: " + path);
        }

        if (returnValue != null)
        {
            return returnValue;
        }

        Debug.LogError("Cannot find data in path: " + path);

        return null;
    }

    protected override void Init()
    {
        
    }

    protected override void UnInit()
    {
      
    }
    
}
