/*
 * Declares a compare contract taking two untyped objects and returning an int.
 */
namespace com.google.zxing.common
{
    public interface Comparator
    {
        int compare(object o1, object o2);
    }
}
