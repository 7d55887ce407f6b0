/*
 * Protobuf contract of a notice: an id, an expired flag, a publish time, a prize kind and amount,
 * and a title and body for each of five languages (Chinese, English, German, French and Russian).
 */
using System;
using ProtoBuf;

namespace FistNet
{
    [ProtoContract]
    public class Notice
    {
        [ProtoMember(1)]
        public int ID;
        [ProtoMember(2)]
        public bool 已失效;
        [ProtoMember(3)]
        public DateTime 发布时间;
        [ProtoMember(4)]
        public 公告奖品类型 奖品类型;
        [ProtoMember(5)]
        public int 奖品数量;
        [ProtoMember(6)]
        public string 中文标题;
        [ProtoMember(7)]
        public string 中文内容;
        [ProtoMember(8)]
        public string 英文标题;
        [ProtoMember(9)]
        public string 英文内容;
        [ProtoMember(10)]
        public string 德文标题;
        [ProtoMember(11)]
        public string 德文内容;
        [ProtoMember(12)]
        public string 法文标题;
        [ProtoMember(13)]
        public string 法文内容;
        [ProtoMember(14)]
        public string 俄文标题;
        [ProtoMember(15)]
        public string 俄文内容;

        public Notice()
        {

        }
    }
}
