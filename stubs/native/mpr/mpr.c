/* Stand-in for mpr.dll (Windows networking). This machine maps no network drives, so every path is
 * answered as Windows answers a local path that is no share: ERROR_NOT_CONNECTED, nothing written. */
#define ERROR_NOT_CONNECTED 2250

int WNetGetUniversalName(const void *local_path, int info_level, void *buffer, int *buffer_size)
{
    return ERROR_NOT_CONNECTED;
}
