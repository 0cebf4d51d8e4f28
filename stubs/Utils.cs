// Stand-in of the GeneXus .NET runtime: the string, number and log utilities that the procedures
// in src/ call, and the namespaces that they import and take nothing from.
using System;

namespace GeneXus.Utils
{
	public static class StringUtil
	{
		/// <summary>
		/// Ordinal comparison: only an exact match gives 0.
		/// </summary>
		public static int StrCmp( string left, string right )
		{
			return String.CompareOrdinal(left, right);
		}

		public static string RTrim( string value )
		{
			return (value ?? "").TrimEnd(' ');
		}
	}

	public static class NumberUtil
	{
		/// <summary>
		/// Cuts value to the given decimals, toward zero.
		/// </summary>
		public static decimal Trunc( decimal value, int decimals )
		{
			decimal factor = (decimal)Math.Pow(10, decimals);
			return Math.Truncate(value * factor) / factor;
		}
	}

	public static class GXUtil
	{
		public static void SaveToEventLog( string log, Exception e )
		{
			Console.Error.WriteLine(log + ": " + e);
		}
	}
}

namespace GeneXus.Cache { }
namespace GeneXus.Data.ADO { }
namespace GeneXus.Data.NTier.ADO { }
namespace GeneXus.Definitions { }
namespace GeneXus.Http.Server { }
namespace GeneXus.Mime { }
namespace GeneXus.Reorg { }
namespace GeneXus.Text { }
