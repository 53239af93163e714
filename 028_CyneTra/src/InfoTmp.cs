/*
 * Holds a single shared static string-to-integer map, which stays null until assigned.
 */
using System.Collections.Generic;

internal class InfoTmp
{
  internal static Dictionary<string, int> Values;
}
