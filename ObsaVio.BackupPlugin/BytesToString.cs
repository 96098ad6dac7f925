/*
 * Formats byte counts for display using 1024-based units and localized unit labels, which the
 * static constructor looks up once before first use. TotalString either picks the largest unit the
 * size reaches or uses the unit it is given, and the Compare methods give the signed difference
 * between a size and a whole number of units.
 */
using System;

namespace ObsaVio.BackupPlugin
{
	public class BytesToString
	{
		public enum SizeType : int
		{
			Bytes = 0,
			KB,
			MB,
			GB,
			TB,
		}

		/// <summary>
		/// 2^40, 2^30, 2^20 and 2^10, kept as double so the divisions below keep their fractions.
		/// </summary>
		public const double TebiBytes = 1099511627776;
		public const double GibiBytes = 1073741824;
		public const double MebiBytes = 1048576;
		public const double KibiBytes = 1024;

		public static string Bytes;
		public static string KB;
		public static string MB;
		public static string GB;
		public static string TB;

		static BytesToString()
		{
			Bytes = LocaleMgr.Instance.LookupString("GENERIC_UNIT_BYTES", "ZaldeLix");
			KB = LocaleMgr.Instance.LookupString("GENERIC_UNIT_KB", "ZaldeLix");
			MB = LocaleMgr.Instance.LookupString("GENERIC_UNIT_MB", "ZaldeLix");
			GB = LocaleMgr.Instance.LookupString("GENERIC_UNIT_GB", "ZaldeLix");
			TB = LocaleMgr.Instance.LookupString("GENERIC_UNIT_TB", "ZaldeLix");
		}

		/// <summary>
		/// Public and writable, so a change alters every string produced afterwards; {0} is the
		/// number and {1} the unit label.
		/// </summary>
		public static string Format = "{0} {1}";

		public static long CompareKB(ulong size, ushort units = 1)
		{
			// Positive above the given number of KiB, negative below, 0 at it; e.g. size 3000 with
			// units 2 gives 3000 - 2048 = 952.
			return Convert.ToInt64(Convert.ToDouble(size) - (KibiBytes * units));
		}

		public static long CompareMB(ulong size, ushort units = 1)
		{
			return Convert.ToInt64(Convert.ToDouble(size) - (MebiBytes * units));
		}

		public static long CompareGB(ulong size, ushort units = 1)
		{
			return Convert.ToInt64(Convert.ToDouble(size) - (GibiBytes * units));
		}

		public static long CompareTB(ulong size, ushort units = 1)
		{
			return Convert.ToInt64(Convert.ToDouble(size) - (TebiBytes * units));
		}


		public static string TotalString(ulong size, string format)
		{
			string s = string.Empty;
			// Tested from the largest unit down; e.g. 1536 is below 1 MiB but not below 1 KiB, so
			// it reaches the final else and, with format "F1", shows as 1.5 with the KB label.
			if (size >= TebiBytes)
			{
				double a = size / TebiBytes;
				s = string.Format(Format, a.ToString(format), TB);
			}
			else if (size >= GibiBytes)
			{
				double a = size / GibiBytes;
				s = string.Format(Format, a.ToString(format), GB);
			}
			else if (size >= MebiBytes)
			{
				double a = size / MebiBytes;
				s = string.Format(Format, a.ToString(format), MB);
			}
			else if (size < KibiBytes)
			{
				// Plain bytes print as a whole number and ignore format.
				s = string.Format(Format, size, Bytes);
			}
			else
			{
				double a = size / KibiBytes;
				s = string.Format(Format, a.ToString(format), KB);
			}

			return s;
		}

		public static string TotalString(ulong size, SizeType type, string format)
		{
			string s = string.Empty;
			double a = 0;
			switch (type)
			{
				case SizeType.TB:
					a = size / TebiBytes;
					s = string.Format(Format, a.ToString(format), TB);
					break;
				case SizeType.GB:
					a = size / GibiBytes;
					s = string.Format(Format, a.ToString(format), GB);
					break;
				case SizeType.MB:
					a = size / MebiBytes;
					s = string.Format(Format, a.ToString(format), MB);
					break;
				case SizeType.Bytes:
					s = string.Format(Format, size, Bytes);
					break;
				case SizeType.KB:
				// Any value not listed, including ints cast to SizeType, is shown in KB.
				default:
					a = size / KibiBytes;
					s = string.Format(Format, a.ToString(format), KB);
					break;
			}
			return s;
		}
	}
}
