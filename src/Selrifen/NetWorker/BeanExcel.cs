/*
 * Base of the table row beans (T_*Bean): each row reads its columns in order with Bean's helpers.
 */
namespace Selrifen.NetWorker
{
    public abstract class BeanExcel : Bean
    {
    }
}
