/*
 * A row of t_task.bytes; the columns are the fields below, in this order.
 */
using Selrifen.NetWorker;

/// <summary>
/// One row of the task table, filled by ReadBuff; the properties give each column and can also set
/// it.
/// </summary>
public class T_taskBean : BeanExcel
{
	private int id;
	private int index;
	private int taskType;
	private int skipInterface;
	private string taskTimes;
	private string taskReward;

	/// <summary>
	/// Reads six columns in file order: four ints from Id to SkipInterface, then TaskTimes and
	/// TaskReward as strings kept as read. Each read takes the next column, so the order must match
	/// the file.
	/// </summary>
	public override bool ReadBuff(ByteBuffer buf)
	{
		id = ReadInt(buf);
		index = ReadInt(buf);
		taskType = ReadInt(buf);
		skipInterface = ReadInt(buf);
		taskTimes = ReadString(buf);
		taskReward = ReadString(buf);
		return true;
	}

	/// <summary>
	/// Writes nothing and returns true; the row is only read.
	/// </summary>
	public override bool WriteBuff(ByteBuffer buf)
	{
		return true;
	}

	public int Id { get { return id; } set { id = value; } }
	public int Index { get { return index; } set { index = value; } }
	public int TaskType { get { return taskType; } set { taskType = value; } }
	public int SkipInterface { get { return skipInterface; } set { skipInterface = value; } }
	public string TaskTimes { get { return taskTimes; } set { taskTimes = value; } }
	public string TaskReward { get { return taskReward; } set { taskReward = value; } }
}
