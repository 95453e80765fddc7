/*
 * Stand-in for shlwapi.dll (Windows' light-weight shell utility DLL), which Mono lacks.
 * Built by build.sh into bin/libshlwapi.so; Mono finds it for DllImport("shlwapi.dll")
 * through LD_LIBRARY_PATH.
 *
 * SHLoadIndirectString(pszSource, pszOutBuf, cchOutBuf, ppvReserved): the program calls
 * it with CharSet.Unicode, so strings are UTF-16 (2-byte characters, also on Linux).
 * A source that is not an indirect "@..." reference is copied to the buffer (S_OK), as
 * Windows does. An "@dll,-id" or "@{...}" reference needs the resources of a Windows DLL or
 * package, which do not exist here, so it answers E_FAIL: "no string".
 */
#include <stdint.h>

#define S_OK 0
#define E_FAIL ((int32_t)0x80004005)
#define E_INVALIDARG ((int32_t)0x80070057)

int32_t SHLoadIndirectString(const uint16_t *pszSource, uint16_t *pszOutBuf, uint32_t cchOutBuf, void **ppvReserved)
{
    uint32_t i;
    (void)ppvReserved;
    if (!pszSource || !pszOutBuf || cchOutBuf == 0)
        return E_INVALIDARG;
    if (pszSource[0] == '@')
        return E_FAIL;
    for (i = 0; i + 1 < cchOutBuf && pszSource[i]; i++)
        pszOutBuf[i] = pszSource[i];
    pszOutBuf[i] = 0;
    return S_OK;
}
