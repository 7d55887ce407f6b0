/*
 * Test panel that asks the server to grant all cards, unlock packs, or add the three typed-in
 * currency amounts, and registers a handler for the add-money reply.
 */
using FistNet;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class playerProperty : MonoBehaviour
{
    public Text playerCoinText;

    public Text playerCrystalText;

    public Button AddAllBtn;

    public Text TempAddCoinInput;
    public Text TempAddDiamondInput;
    public Text TempAddCrystalInput;

    public Button TempAddBtn;

    public Button UnlockBtn;


    public GameObject AddMoneyObj;
    public Button AddDiomondBtn;
    public Button CloseAddMoneyBtn;

    void Start()
    {
        Network.注册消息(MsgType.S2C_临时加钱结果, AddMoneyCallback);

        AddAllBtn.onClick.AddListener(delegate
        {
            try
            {
                // Both test buttons send a message built with the value 1.
                消息_进入卡包购买 msg2 = new 消息_进入卡包购买(1);
                Network.Instance.GSLink.SendMsg<消息_进入卡包购买>(MsgType.C2S_临时添加所有卡, msg2);
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
            }
        });
        UnlockBtn.onClick.AddListener(delegate
        {
            // The unlock flag is set before sending, so it stays set even if sending throws.
            UITool.isUnlockPack = true;
            try
            {
                消息_进入卡包购买 msg2 = new 消息_进入卡包购买(1);
                Network.Instance.GSLink.SendMsg<消息_进入卡包购买>(MsgType.C2S_临时解锁卡包, msg2);
            }
            catch (Exception ex)
            {
                Debug.Log(ex.StackTrace);
            }
        });

    }


    public void Refresh()
    {
    }

    public void AddMoney()
    {
        // int.Parse throws on empty or non-numeric text and nothing here catches it, so all three
        // fields must hold integers; trimming lets "100 " pass.
        int coin = int.Parse(TempAddCoinInput.text.Trim());
        int dimosday = int.Parse(TempAddDiamondInput.text.Trim());
        int crystal = int.Parse(TempAddCrystalInput.text.Trim());
        消息_临时加钱 msg = new 消息_临时加钱(coin, dimosday, crystal);
        Network.Instance.GSLink.SendMsg<消息_临时加钱>(MsgType.C2S_临时加钱, msg);
    }

    public void AddMoneyCallback(MemoryStream ms)
    {
        try
        {
            // Only deserialises the reply; a failure is logged.
            消息_临时加钱 msg = ProtoBuf.Serializer.Deserialize<消息_临时加钱>(ms);
        }
        catch (Exception)
        {
            Debug.Log("加钱失败");
        }
    }
}
