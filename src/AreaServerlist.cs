/*
 * The servers of one area; Title.获取服务器IP picks one of them at random.
 */
using System.Collections.Generic;

public class AreaServerlist
{
	public List<IPitem> ServerList = new List<IPitem>();
}
