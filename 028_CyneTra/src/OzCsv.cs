using System;
using System.Collections;

namespace CyneTra
{
	public class OzCsv
	{
		/// <summary>
		/// Finds a comma/semicolon separtor charachter
		/// </summary>
		/// <param name="line">line to find separator charachter </param>
		/// <returns></returns>
		public static char FindSeparatorChar(string line)
		{
			// Whichever of ';' or ',' appears first outside quotes decides. A line with neither,
			// or an empty line, yields ','.
			char retValue = ',';
			int i = 0;
			bool found=false;
			bool inString = false;
	 
			for (; i < line.Length && !found; i++)
			{
				if (line[i] == '"')
					inString = !inString;
	 
				if (!inString && line[i] == ';')
				{
					retValue = ';';
					found = true;
				}
	 
				if (!inString && line[i] == ',')
				{
					retValue = ',';
					found = true;
				}
			}
			return retValue;
		}
	 
		/// <summary>
		/// Splits a string with comma/semicolon or any specified charachetr, handels 
		/// strings with comma/semicolon correctly.
		/// </summary>
		/// <param name="line">line to split</param>
		/// <param name="sepchar">separator character</param>
		/// <returns></returns>
		public static string[] SplitCsvLine(string line, char sepchar)
		{
	 
			ArrayList strArray = new ArrayList();
			int i =0;
			bool inString = false;
			string temp = "";

			// Doubled quotes are masked first so the quote toggle below only sees real delimiters.
			// A field made of just the pair becomes empty, and any other pair becomes one quote,
			// e.g. a;"x""y" gives a and x"y.
			line = line.Replace("\"\"", "__OZ_DOUBLE_PRAN__");
			
			for (; i < line.Length; i++)
			{
				if (line[i] == '"') 
					inString = !inString;
				else if (!inString)
						if (line[i] == sepchar)
						{
							strArray.Add(temp);
							temp = "";
						}
						else
							temp += line[i];
					else
						temp += line[i]; ;
	 
			}
			// The last field is always added, so an empty line gives one empty field.
			strArray.Add(temp);


			string[] ret = new string[strArray.Count];
			for (int j=0; j<strArray.Count; j++)
				ret[j]=((string)strArray[j]) == "__OZ_DOUBLE_PRAN__" ? "" : ((string)strArray[j]).Replace("__OZ_DOUBLE_PRAN__", "\"");

			return ret;
		}
	}
}
