/// <summary>
/// Two kinds, 固定 and 选, with the values 0 and 1.
/// </summary>
public enum IntegralKind
{
	固定,
	选
}
