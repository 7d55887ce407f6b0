/*
 * Defines a protobuf-net message whose fields are serialized by the numeric tags 1 to 18, and
 * which the three-argument constructor fills only in part.
 */
using FistNet;
using ProtoBuf;
using UnityEngine;

[ProtoContract]
public class LS登录验证结果 {

    /// <summary>
    /// Each value is identified on the wire by its tag number, not by its name or order, so
    /// renumbering breaks exchange with the other side.
    /// </summary>
    [ProtoMember(1)]
    public string 账号;
    [ProtoMember(2)]
    public 登录验证结果类型枚举 结果;
    [ProtoMember(3)]
    public byte[] 数据;
    [ProtoMember(4)]
    public ulong ID;
    [ProtoMember(5)]
    public IPaddress 地址;
    [ProtoMember(6)]
    public string 名称;
    [ProtoMember(7)]
    public string 密码;
    [ProtoMember(8)]
    public int 补偿米拉;
    [ProtoMember(9)]
    public string 渠道;
    [ProtoMember(10)]
    public string 安卓设备id;
    [ProtoMember(11)]
    public string IOS设备id;
    [ProtoMember(12)]
    public string 国家;
    [ProtoMember(13)]
    public string 语言;
    [ProtoMember(14)]
    public string 设备平台;
    [ProtoMember(15)]
    public string 设备型号;
    [ProtoMember(16)]
    public string 系统版本号;
    [ProtoMember(17)]
    public string IP;
    [ProtoMember(18)]
    public string GAID;



    /// <summary>
    /// Gives protobuf-net a parameterless constructor to deserialize into.
    /// </summary>
    public LS登录验证结果() { }

    /// <summary>
    /// Sets only account, result and ID, so every other field keeps its default of null or zero.
    /// </summary>
    public LS登录验证结果(string name, 登录验证结果类型枚举 reso, ulong Id) {
        this.账号 = name;
        this.ID = Id;
        this.结果 = reso;
    }


}
