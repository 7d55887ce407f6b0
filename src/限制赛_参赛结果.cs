/// <summary>
/// Reply of the 限制赛参赛 RPC.
/// </summary>
public enum 限制赛_参赛结果
{
    成功,
    活力不足,
    已在参赛中,
}
