/* Stands in for the iOS device's native memory functions, which an iOS build links into the app as
   "__Internal": this machine's total and available memory in bytes. Client.csproj builds it into lib__Internal.so. */
#include <stdint.h>
#include <unistd.h>

int64_t getTotalMemorySize(void)
{
    return (int64_t)sysconf(_SC_PHYS_PAGES) * sysconf(_SC_PAGESIZE);
}

int64_t getAvailableMemorySize(void)
{
    return (int64_t)sysconf(_SC_AVPHYS_PAGES) * sysconf(_SC_PAGESIZE);
}
