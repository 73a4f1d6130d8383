/*
 * Stand-in for GameSettingsPlugin.dll, the laptop's fan firmware (a device), which cannot be had
 * here. It holds the current fan mode as a firmware code (1 QUIET, 2 CUSTOM, 3 PERFORMANCE,
 * 4 FULL), refuses a code it does not know, and reports its support values, which a test may set
 * through the environment variables GAMESETTINGS_SMFAN_SUPPORT, GAMESETTINGS_THERMAL_MODES and
 * GAMESETTINGS_FULLSPEED_SUPPORT. Each call returns a Win32 BOOL, as DllImport marshals bool.
 */
#include <stdlib.h>

static int current_mode = 2;

static int env_int(const char *name, int fallback)
{
    const char *value = getenv(name);
    return value ? atoi(value) : fallback;
}

int IsSupportSMFanMode_DT(int *dwMode)
{
    *dwMode = env_int("GAMESETTINGS_SMFAN_SUPPORT", 1);
    return 1;
}

int GetSupportThermalMode_DT(int *dwMode)
{
    *dwMode = env_int("GAMESETTINGS_THERMAL_MODES", (1 << 1) | (1 << 2) | (1 << 3));
    return 1;
}

int GetSmartFanMode_DT(int *dwMode)
{
    *dwMode = current_mode;
    return 1;
}

int SetSmartFanMode_DT(int dwMode)
{
    if (dwMode < 1 || dwMode > 4)
        return 0;
    current_mode = dwMode;
    return 1;
}

int IsSupportFullSpeedMode_DT(int *dwMode)
{
    *dwMode = env_int("GAMESETTINGS_FULLSPEED_SUPPORT", 1);
    return 1;
}

void InitOther(void)
{
}
