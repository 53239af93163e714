/*
 * Lists text encodings for files by name. Most members match .NET encoding web names with each
 * hyphen written as an underscore, because C# identifiers cannot hold hyphens: iso_8859_1 stands
 * for iso-8859-1 and x_mac_ce for x-mac-ce. Default is the one member with no such name.
 */
namespace CyvaRix.Config.Types
{
    public enum CharSetFileEncoding
    {
        /// <summary>
        /// Members serialize by name but cast to ordinals, so inserting a member in the middle
        /// shifts every later ordinal. A lookup by encoding name has to turn underscores back into
        /// hyphens first.
        /// </summary>
        ASMO_708, big5, cp1025, cp866, cp875, csISO2022JP, Default, DOS_720, DOS_862,
        EUC_CN, EUC_JP, EUC_KR, GB18030, GB2312, hz_gb_2312, IBM_Thai,
        IBM00858, IBM00924, IBM01047, IBM01140, IBM01141, IBM01142, IBM01143, IBM01144,
        IBM01145, IBM01146, IBM01147, IBM01148, IBM01149, IBM037, IBM1026, IBM273,
        IBM277, IBM278, IBM280, IBM284, IBM285, IBM290, IBM297, IBM420, IBM423, IBM424,
        IBM437, IBM500, IBM737, IBM775, IBM850, IBM852, IBM855, IBM857, IBM860, IBM861,
        IBM863, IBM864, IBM865, IBM869, IBM870, IBM871, IBM880, IBM905,
        iso_2022_jp, iso_2022_kr, iso_8859_1, iso_8859_13, iso_8859_15, iso_8859_2,
        iso_8859_3, iso_8859_4, iso_8859_5, iso_8859_6, iso_8859_7, iso_8859_8,
        iso_8859_8_i, iso_8859_9, Johab, koi8_r, koi8_u, ks_c_5601_1987, macintosh,
        shift_jis, unicodeFFFE, us_ascii, utf_16, utf_32, utf_32BE, utf_7, utf_8,
        windows_1250, windows_1251, windows_1252, windows_1253, windows_1254,
        windows_1255, windows_1256, windows_1257, windows_1258, windows_874,
        x_Chinese_CNS, x_Chinese_Eten, x_cp20001, x_cp20003, x_cp20004, x_cp20005,
        x_cp20261, x_cp20269, x_cp20936, x_cp20949, x_cp50227, x_EBCDIC_KoreanExtended,
        x_Europa, x_IA5, x_IA5_German, x_IA5_Norwegian, x_IA5_Swedish,
        x_iscii_as, x_iscii_be, x_iscii_de, x_iscii_gu, x_iscii_ka, x_iscii_ma,
        x_iscii_or, x_iscii_pa, x_iscii_ta, x_iscii_te,
        x_mac_arabic, x_mac_ce, x_mac_chinesesimp, x_mac_chinesetrad, x_mac_croatian,
        x_mac_cyrillic, x_mac_greek, x_mac_hebrew, x_mac_icelandic, x_mac_japanese,
        x_mac_korean, x_mac_romanian, x_mac_thai, x_mac_turkish, x_mac_ukrainian
    }
}
