/*
 * Stand-in for kernel32.dll off Windows: only GetVolumeInformation, as Pro declares it, which
 * Mono does not map. The serial is the one of the root volume, from statvfs's f_fsid. The build
 * makes libkernel32.so from it, and Fendatra.dll.config maps the call to it for Mono.
 */
#include <stdint.h>
#include <sys/statvfs.h>

long GetVolumeInformation(const char *PathName, char *VolumeNameBuffer, uint32_t VolumeNameSize,
                          uint32_t *VolumeSerialNumber, uint32_t *MaximumComponentLength,
                          uint32_t *FileSystemFlags, char *FileSystemNameBuffer,
                          uint32_t FileSystemNameSize)
{
    struct statvfs st;
    if (statvfs("/", &st) != 0)
        return 0;
    *VolumeSerialNumber = (uint32_t)st.f_fsid;
    *MaximumComponentLength = (uint32_t)st.f_namemax;
    return 1;
}
