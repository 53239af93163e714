/*
 * Converts between a TimeSpan and the one-byte GSM relative validity period, where bands of byte
 * values count in 5-minute, 30-minute, day or week steps.
 */
using System;

namespace CyneTra
{
	public static class CyneTraGsm
	{
		public static TimeSpan RelativeValidityPeriodFromGsmByte(byte validityPeriod)
		{
			// Bands are checked from the top down. For example, 197 gives 5 weeks, 168 gives 2
			// days, 144 gives 12 h 30 min and 0 gives 5 minutes.
			if(validityPeriod > 196)
				// Proportional reprezentation
				return new TimeSpan((validityPeriod - 192) * 7, 0, 0, 0); // Weeks

			if(validityPeriod > 167)
				// Proportional reprezentation
				return new TimeSpan(validityPeriod - 166, 0, 0, 0); // Days

			if(validityPeriod > 143)
				// Proportional reprezentation
				return new TimeSpan(12, (validityPeriod - 143) * 30, 0); // Hours

			return new TimeSpan(0, (validityPeriod + 1) * 5, 0); // Mintues
		}

		public static byte ValidityPeriodToGsmByte(TimeSpan value)
		{
			byte retVal = 0; // don't set
			// The highest byte, 255, decodes to 63 weeks, which is 441 days, the top of the range.
			if(value.Days > 441)
				throw new ArgumentOutOfRangeException("value", value.Days, "Value must be not greater 441 days.");

			// Estimate greater/equal to value
			if(value.Days > 30)
				retVal = (byte)(192 + value.Days / 7);
			else
				if(value.Days >= 1)
					retVal = (byte)((166 + value.Days));
				else
					if(value.Hours >= 12)
						retVal = (byte)((143 + (value.Hours - 12) * 2 + value.Minutes / 30));
					else
						if(value.Hours >= 1 || value.Minutes >= 5)
							retVal = (byte)((value.Hours * 12 + value.Minutes / 5 - 1));
						else
							return retVal; // Don't set at all(?)

			return retVal;
		}
	}
}
