/*
 * One game server address of an AreaServerlist.
 */
public class IPitem
{
	public string IP;
	public string IPV6;
	public int PORT;
}
