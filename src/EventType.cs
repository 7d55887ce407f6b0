/*
 * The events of FOTEventDispatch. Global, so it is found before UnityEngine.EventType.
 */
public enum EventType
{
    OnConnect,
    ConnectError,
    OnDisconnect,
    LoginOut,
    玩家选择卡组,
    玩家数据更新,
    握手完毕,
}
