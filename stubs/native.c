/* Stand-in for the Windows libraries that GPUInfo.cs and GPUTemp.cs call and Linux lacks, built
 * into libuser32.so (EnumDisplayDevices and DestroyIcon of user32.dll) and libnvcpl.so
 * (NvCplGetThermalSettings of nvcpl.dll). The cards are the lines of the plain text file named
 * by the environment variable GPUTEMP_STUB_GPUS, one card a line "name;core;max;ambient", read
 * afresh at every call. */
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define DISPLAY_DEVICE_ATTACHED_TO_DESKTOP 1

typedef struct {
    unsigned int cb;
    char DeviceName[32];
    char DeviceString[128];
    unsigned int StateFlags;
    char DeviceID[128];
    char DeviceKey[128];
} DISPLAY_DEVICE;

/* Reads card n (from 0) of the file; 1 when it is there. */
static int card(unsigned int n, char name[128], int *core, int *max, int *ambient)
{
    const char *path = getenv("GPUTEMP_STUB_GPUS");
    FILE *f = path ? fopen(path, "r") : NULL;
    char line[512];
    int found = 0;
    if (!f)
        return 0;
    while (!found && fgets(line, sizeof line, f)) {
        if (strspn(line, " \t\r\n") == strlen(line))
            continue;
        if (n-- == 0)
            found = sscanf(line, "%127[^;];%d;%d;%d", name, core, max, ambient) == 4;
    }
    fclose(f);
    return found;
}

int EnumDisplayDevices(const char *device, unsigned int devNum, DISPLAY_DEVICE *dd, unsigned int flags)
{
    char name[128];
    int core, max, ambient;
    if (!card(devNum, name, &core, &max, &ambient))
        return 0;
    snprintf(dd->DeviceName, sizeof dd->DeviceName, "\\\\.\\DISPLAY%u", devNum + 1);
    snprintf(dd->DeviceString, sizeof dd->DeviceString, "%s", name);
    dd->StateFlags = DISPLAY_DEVICE_ATTACHED_TO_DESKTOP;
    return 1;
}

/* Under Mono an icon handle from Bitmap.GetHicon is a libgdiplus image. */
int DestroyIcon(void *icon)
{
    int (*dispose)(void *) = (int (*)(void *))dlsym(dlopen("libgdiplus.so.0", RTLD_LAZY), "GdipDisposeImage");
    return dispose && dispose(icon) == 0;
}

int NvCplGetThermalSettings(int windowsMonitor, int *coreTemp, int *ambientTemp, int *upperLimit)
{
    char name[128];
    return windowsMonitor > 0 && card(windowsMonitor - 1, name, coreTemp, upperLimit, ambientTemp);
}
