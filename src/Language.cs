/*
 * Protocol Buffers contracts for localized text: each entry maps a key to Chinese, English,
 * French, German and Russian strings, and Language wraps the entries.
 */
using ProtoBuf;


[ProtoContract]
public class LanguageEntry
{
    [ProtoMember(1)]
    public string Key;
    [ProtoMember(2)]
    public string CN;
    [ProtoMember(3)]
    public string EN;
    [ProtoMember(4)]
    public string FR;
    [ProtoMember(5)]
    public string DE;
    [ProtoMember(6)]
    public string RU;
}

[ProtoContract]
public class Language
{
    [ProtoMember(1)]
    public LanguageEntry[] Entries;

}
