/*
 * Shared settings kept in one singleton: the mode id used for the leaderboard in XR_GameLoder, the
 * money cap that the red-packet panels check, and a list of ad placement keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class Const : Singleton<Const>
{
    public string modeId = "XRTTT";
    /// <summary>
    /// Once the saved allMoney reaches this cap, OpendRedPacketPanelCol stops paying out and turns
    /// off data.isOpenRedPacket.
    /// </summary>
    public float maxMoney = 19.5f;
    public List<string> AdList = new List<string>() {
        { "game_jiesuan" },
        { "get_coin" },
        { "ganme_qianghua" },
        { "game_stop" },
        { "game_win" },
        { "banner" },
        { "ganme_fuhuo" },
        { "game_wuqi" },
        { "game_qiao" },
        { "game_fail" }
};
                  
    protected override void Init()
    {
    
    }

    protected override void UnInit()
    {
       
    }

    
}
