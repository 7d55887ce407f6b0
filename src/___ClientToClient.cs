/*
 * Protocol Buffers messages exchanged between servers. They cover a registration request carrying
 * role, IP address and token, its result, a matching request from a game server and the
 * matched-opponent reply. Field tag numbers, not field order or names, define the wire layout, so
 * a tag must not be reused for another field.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using FistNet;

[ProtoContract]
public class 消息_服务器注册
{
    [ProtoMember(1)]
    public int 类型;
    [ProtoMember(2)]
    public string IP地址;
    [ProtoMember(3)]
    public string 暗号;

    /// <summary>
    /// Parameterless constructor the serializer uses to create instances during deserialization.
    /// </summary>
    public 消息_服务器注册()
    {

    }
    /// <summary>
    /// The token defaults to ServerPublic.serverToken, which works because a default parameter must
    /// be a compile-time constant.
    /// </summary>
    public 消息_服务器注册(int role, string ip,string token = ServerPublic.serverToken)
    {
        类型 = role;
        IP地址 = ip;
        暗号 = token;
    }
}

[ProtoContract]
public class 消息_服务器注册结果
{
    [ProtoMember(1)]
    public int 结果;
    [ProtoMember(2)]
    public string 结果描述;

    public 消息_服务器注册结果()
    {

    }
    public 消息_服务器注册结果(int result,string desc)
    {
        this.结果 = result;
        this.结果描述 = desc;
    }
}

/// <summary>
/// game服务器向matching服务器发起的匹配请求
/// </summary>
[ProtoContract]
public class 消息_G2M匹配信息
{
    [ProtoMember(2)]
    public UInt64 ID; //玩家id
    [ProtoMember(3)]
    public string 名称;
    [ProtoMember(6)]
    public int 参考分;
    [ProtoMember(7)]
    public int 国家;
    [ProtoMember(8)]
    public List<int> 套牌;
    [ProtoMember(9)]
    public int 参考次数;
    [ProtoMember(10)]
    public int 匹配ID;
    [ProtoMember(11)]
    public int 段位;
    [ProtoMember(12)]
    public bool 新手;
    [ProtoMember(13)]
    public int 头像;
    [ProtoMember(14)]
    public int 阶位;
}

/// <summary>
/// matching服务器返回给在自己这里的玩家的匹配结果
/// </summary>
[ProtoContract]
public class 消息_M2G匹配对手结果
{
    [ProtoMember(1)]
    public int 战场中index;
    [ProtoMember(2)]
    public UInt64 对手ID;
    [ProtoMember(3)]
    public string 对手名称;
    [ProtoMember(4)]
    public M2G匹配对手结果 结果;
    [ProtoMember(5)]
    public int 对手所在服务器ID;
    [ProtoMember(6)]
    public int 对手积分;
    [ProtoMember(7)]
    public int 对手国家;
    [ProtoMember(8)]
    public List<int> 对手套牌;
    [ProtoMember(9)]
    public int 对手匹配ID;
    [ProtoMember(10)]
    public int 对手段位;
    [ProtoMember(11)]
    public int 对手头像;
}
