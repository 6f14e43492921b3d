/*
 * Stand-in for the three calls that CultureExtensions makes to Windows' kernel32.dll, so that it
 * runs on Linux under Mono. It is not Windows: the user's nation is the country of ICU's default
 * locale (which follows LANG and LC_ALL), and a geo id is that country's ISO 3166 numeric code.
 * Built by .ci/run into stubs/libkernel32.so and loaded with LD_PRELOAD.
 */
#include <string.h>
#include <unicode/uloc.h>
#include <unicode/uregion.h>
#include <unicode/ustring.h>

#define GEOID_NOT_AVAILABLE -1
#define GEO_FRIENDLYNAME 8

/* Only the nation class (16) is asked for. */
int GetUserGeoID(int geoClass)
{
    UErrorCode status = U_ZERO_ERROR;
    char country[ULOC_COUNTRY_CAPACITY];
    const URegion *region;

    uloc_getCountry(uloc_getDefault(), country, sizeof country, &status);
    if (U_FAILURE(status) || country[0] == '\0')
        return GEOID_NOT_AVAILABLE;
    region = uregion_getRegionFromCode(country, &status);
    return U_FAILURE(status) ? GEOID_NOT_AVAILABLE : uregion_getNumericCode(region);
}

int GetUserDefaultLCID(void)
{
    return (int) uloc_getLCID(uloc_getDefault());
}

/* Writes the nation's name in the language of langid as UTF-8 and returns the count written with
 * its terminator, 0 on failure. */
int GetGeoInfo(int geoid, int geoType, char *lpGeoData, int cchData, int langid)
{
    UErrorCode status = U_ZERO_ERROR;
    char language[ULOC_FULLNAME_CAPACITY];
    char locale[ULOC_FULLNAME_CAPACITY] = "und_";
    UChar name[128];
    int32_t length;
    const URegion *region;

    if (geoType != GEO_FRIENDLYNAME)
        return 0;
    region = uregion_getRegionFromNumericCode(geoid, &status);
    uloc_getLocaleForLCID((uint32_t) langid, language, sizeof language, &status);
    if (U_FAILURE(status))
        return 0;
    strncat(locale, uregion_getRegionCode(region), sizeof locale - strlen(locale) - 1);
    uloc_getDisplayCountry(locale, language, name, sizeof name / sizeof name[0], &status);
    u_strToUTF8(lpGeoData, cchData, &length, name, -1, &status);
    if (U_FAILURE(status) || length >= cchData)
        return 0;
    return length + 1;
}
