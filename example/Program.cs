/*
 * Parses the command line and runs one procedure. convertir prints a converted total. recalcular
 * and vaciar pass six filter values by ref to a procedure and then echo them. A wrong verb or
 * argument count, or any argument that fails to parse or overflows, ends at the usage text with
 * exit code 2. Other exceptions propagate.
 */
using System;
using System.Globalization;
using GeneXus.Programs;

// Runs one procedure standalone on the database that GX_CONNECTION_DEFAULT names.
class Program
{
	const string Usage = @"usage:
  convertir <total> <moneda> <cotizacion>
  recalcular <empresaId> <FECabId> <serie> <nro> <altaIni> <altaFin>
  vaciar <empresaId> <FECabId> <serie> <nro> <altaIni> <altaFin>
numbers in the invariant culture, dates as yyyy-MM-dd; for vaciar, 0, """" and - mean no filter";

	static int Main( string[] args )
	{
		try
		{
			if (args.Length == 4 && args[0] == "convertir")
			{
				decimal total = new prcconvertirtotal().executeUdp(decimal.Parse(args[1], CultureInfo.InvariantCulture), args[2], decimal.Parse(args[3], CultureInfo.InvariantCulture));
				Console.WriteLine("prcconvertirtotal: " + total.ToString(CultureInfo.InvariantCulture));
				return 0;
			}
			if (args.Length == 7 && (args[0] == "recalcular" || args[0] == "vaciar"))
			{
				long empresaId = long.Parse(args[1], CultureInfo.InvariantCulture);
				long cabId = long.Parse(args[2], CultureInfo.InvariantCulture);
				string serie = args[3];
				int nro = int.Parse(args[4], CultureInfo.InvariantCulture);
				// A lone "-" gives DateTime.MinValue, which the usage text treats as no date
				// filter for vaciar. Anything else must match yyyy-MM-dd exactly, so 2026-1-5
				// throws FormatException and the usage text is shown.
				DateTime altaIni = Date(args[5]), altaFin = Date(args[6]);
				if (args[0] == "recalcular")
					new prcrecalculartopeui().execute(ref empresaId, ref cabId, ref serie, ref nro, ref altaIni, ref altaFin);
				else
					new prcvaciarestadocfe_ee().execute(ref empresaId, ref cabId, ref serie, ref nro, ref altaIni, ref altaFin);
				// The company, FECabId, series and number are printed after the call, so any
				// change the procedure made through ref shows here. The dates are echoed from the
				// raw arguments instead.
				Console.WriteLine((args[0] == "recalcular" ? "prcrecalculartopeui" : "prcvaciarestadocfe_ee") + " ran for company " + empresaId + ", FECabId " + cabId + ", series '" + serie + "', number " + nro + ", alta " + args[5] + " to " + args[6]);
				return 0;
			}
		}
		catch (FormatException)
		{
		}
		catch (OverflowException)
		{
		}
		Console.Error.WriteLine(Usage);
		return 2;
	}

	static DateTime Date( string text )
	{
		return text == "-" ? DateTime.MinValue : DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture);
	}
}
