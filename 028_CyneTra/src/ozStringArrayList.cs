/*
 * An ArrayList that upper-cases strings passed to Add, using the invariant culture, while
 * useUpperCase is true, and prints its items each followed by a semicolon.
 */
using System;
using System.Collections;
using System.Globalization;

namespace CyneTra
{
	[Serializable]
	public class ozStringArrayList:ArrayList
	{
		public bool useUpperCase=true;
		//
		// Overloaded Add function (can take either string or userDataTypes (dataTable,dataRow etc ...)
		//
		public  override int Add(object item)
		{
			if(item is string && useUpperCase)
				return base.Add(item.ToString().ToUpper(CultureInfo.InvariantCulture));
			else
				return base.Add(item);
		}

		public override string ToString()
		{
			return ItemInfo();
		}


		public string ItemInfo()
		{
			// An empty list gives an empty string.
			string tStr="";
			for(int i=0;i<this.Count;i++)
			{
				tStr+=this[i].ToString()+";";
			}
			return tStr;
		}
	}
}
