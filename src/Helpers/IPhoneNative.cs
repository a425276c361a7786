/*
 * Contract for native device queries: storage and memory totals and free space, and an identifier
 * string.
 */
namespace Helpers
{
    public interface IPhoneNative
    {
        long GetROMTotalSpace();
        long GetROMFreeSpace();
        long GetRAMTotalSpace();
        long GetRAMFreeSpace();
        string GetIMEI();
    }
}
