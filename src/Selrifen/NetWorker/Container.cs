/*
 * Base of the table containers (T_*Container): they read a table file and write nothing back.
 */
namespace Selrifen.NetWorker
{
    public abstract class Container : Bean
    {
        public override bool WriteBuff(ByteBuffer buf)
        {
            return true;
        }
    }
}
