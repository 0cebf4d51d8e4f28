/*
 * Tests the procedures against a fresh SQLite file for each test. The constructor names a new
 * temporary database, points GX_CONNECTION_DEFAULT at it and runs schema.sql from the output
 * folder. Each test seeds rows with Sql, runs a procedure, then reads the outcome back with a
 * group_concat query, so one string holds the state of every row in a fixed order.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using GeneXus.Application;
using GeneXus.Data;
using Microsoft.Data.Sqlite;
using Xunit;

// GX_CONNECTION_DEFAULT belongs to the process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GeneXus.Programs.Tests
{
	public class ProceduresTests
	{
		readonly string connectionString;

		public ProceduresTests( )
		{
			// The Guid file name keeps each test's database apart. SQLite creates the file when
			// Sql first opens it.
			connectionString = "Data Source=" + Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
			Environment.SetEnvironmentVariable("GX_CONNECTION_DEFAULT", connectionString);
			Sql(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql")));
		}

		object Sql( string sql )
		{
			using SqliteConnection connection = new SqliteConnection(connectionString);
			connection.Open();
			SqliteCommand cmd = connection.CreateCommand();
			cmd.CommandText = sql;
			// ExecuteScalar returns the first column of the first row, which is how the
			// group_concat checks get their string. For seeding scripts the result is ignored.
			return cmd.ExecuteScalar();
		}

		static DateTime Date( string text )
		{
			// null maps to DateTime.MinValue, the value the no-date cases pass to the procedures.
			return text == null ? DateTime.MinValue : DateTime.ParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// 10.50 USD at 3.337 is 35.0385, cut to 35.03. A UYU total keeps its amount, and 10.559 is
		/// cut to 10.55. A USD total with a zero rate also gives 10.55.
		/// </summary>
		[Theory]
		[InlineData(10.50, "USD", 3.337, 35.03)]
		[InlineData(10.559, "UYU", 3.337, 10.55)]
		[InlineData(10.559, "USD", 0, 10.55)]
		public void ConvertirTotal_ConvertsToUYUAndTruncates( double total, string moneda, double cotizacion, double expected )
		{
			new prcconvertirtotal().execute((decimal)total, moneda, (decimal)cotizacion, out decimal converted);
			Assert.Equal((decimal)expected, converted);
			Assert.Equal((decimal)expected, new prcconvertirtotal().executeUdp((decimal)total, moneda, (decimal)cotizacion));
		}

		[Theory]
		[InlineData("2026-03-01", 6400, false)] // 1000 UI at 6.5 in force: 6500
		[InlineData("2026-01-01", 6400, false)] // a row is in force from its own date on
		[InlineData("2025-06-01", 6400, true)]  // 1000 UI at 6.0 in force: 6000
		[InlineData("2024-12-31", 1000000, false)] // no row in force yet
		public void VerificaUI_UsesLatestLimitOnOrBeforeTheDate( string fecha, double total, bool expected )
		{
			// The second row starts at 2026-01-01, so dates from then on use 6.5 per UI and dates
			// in 2025 use 6.0.
			Sql("INSERT INTO TopeUI VALUES ('2025-01-01', 6.0, 1000), ('2026-01-01', 6.5, 1000)");
			GxContext context = new GxContext();
			DataStoreUtil.LoadDataStores(context);
			new prcverificaui(context).execute(Date(fecha), (decimal)total, out bool supera);
			// Closing rolls back the open transaction, which is harmless here because the
			// procedure only reads.
			context.CloseConnections();
			Assert.Equal(expected, supera);
		}

		[Fact]
		public void RecalcularTopeUI_UpdatesFlagStatusAndSummaries( )
		{
			// Limit from 2026-01-01: 5000 UI at 6.0, that is 30000.
			Sql(@"INSERT INTO TopeUI VALUES ('2026-01-01', 6.0, 5000);
				INSERT INTO FEFactura (EmpresaId, FEFechaAlta, FECabId, FEIDDocTipoCFE, FEIDDocSerie, FEIDDocNro, FEIDDocFchEmis, FETOTTpoMoneda, FETOTTpoCambio, FETOTMntNoGrv, FETOTMntNetoIVATasaBasica, FECabSuperaTope, FECabEstadoFactura, FECabFechaResumen) VALUES
				(1, '2026-01-05', 1, 101, 'A', 100, '2026-01-05', 'USD', 40, 1000, 0, 0, 'AE', '2026-01-10'),
				(1, '2026-01-05', 2, 101, 'A', 100, '2026-01-05', 'USD', 40, 500, 300, 0, 'AE', '2026-01-10'),
				(1, '2026-01-10', 3, 101, 'A', 100, '2026-01-10', 'UYU', 1, 100, 0, 1, 'XX', '2026-01-11'),
				(1, '2026-01-10', 4, 111, 'A', 100, '2026-01-10', 'USD', 40, 1000, 0, 0, 'AE', '2026-01-12'),
				(1, '2026-02-01', 5, 101, 'A', 100, '2026-02-01', 'USD', 40, 1000, 0, 0, 'AE', '2026-01-12');
				INSERT INTO FEResumen VALUES (1, '2026-01-10', 0), (1, '2026-01-11', 0), (1, '2026-01-12', 0);");
			long empresaId = 1, cabId = 1;
			string serie = "A";
			int nro = 100;
			DateTime ini = Date("2026-01-05"), fin = Date("2026-01-31");
			new prcrecalculartopeui().execute(ref empresaId, ref cabId, ref serie, ref nro, ref ini, ref fin);
			// Only rows 2 and 3 change their flag. The summaries expected to be pending are those
			// of their summary dates, 2026-01-10 and 2026-01-11, while 2026-01-12 stays 0.
			Assert.Equal("1:0:AE 2:1:FS 3:0:XX 4:0:AE 5:0:AE", Sql("SELECT group_concat(FECabId || ':' || FECabSuperaTope || ':' || FECabEstadoFactura, ' ') FROM (SELECT * FROM FEFactura ORDER BY FECabId)"));
			Assert.Equal("1 1 0", Sql("SELECT group_concat(FEResumenPendiente, ' ') FROM (SELECT * FROM FEResumen ORDER BY FEResumenFecha)"));
		}

		/// <summary>
		/// The two 2/2 rows share FECabId, series and number across companies 1 and 2, so only the
		/// company filter separates them.
		/// </summary>
		const string VaciarRows = @"INSERT INTO FEFactura (EmpresaId, FEFechaAlta, FECabId, FEIDDocSerie, FEIDDocNro, FEEstadoEntreEmpresas) VALUES
			(1, '2026-01-05', 1, 'A', 1, 'OK'), (1, '2026-01-06', 2, 'A', 2, 'OK'), (1, '2026-01-06', 3, 'B', 2, 'OK'), (2, '2026-01-06', 2, 'A', 2, 'OK')";
		const string VaciarState = "SELECT group_concat(EmpresaId || '/' || FECabId || ':' || FEEstadoEntreEmpresas, ' ') FROM (SELECT * FROM FEFactura ORDER BY EmpresaId, FECabId)";

		/// <summary>
		/// In the first case, FECabId 0, number 0 and null dates leave only the series filter, so
		/// company 1's series A rows clear and its series B row stays. The second case narrows to
		/// FECabId 2 on 2026-01-06.
		/// </summary>
		[Theory]
		[InlineData(0, "A", 0, null, null, "1/1: 1/2: 1/3:OK 2/2:OK")] // skipped filters shift the bound positions
		[InlineData(2, "A", 2, "2026-01-06", "2026-01-06", "1/1:OK 1/2: 1/3:OK 2/2:OK")]
		public void VaciarEstadoCFE_EE_ClearsOnlyTheFilteredRowsOfTheCompany( long cabId, string serie, int nro, string ini, string fin, string expected )
		{
			Sql(VaciarRows);
			long empresaId = 1;
			DateTime fechaIni = Date(ini), fechaFin = Date(fin);
			new prcvaciarestadocfe_ee().execute(ref empresaId, ref cabId, ref serie, ref nro, ref fechaIni, ref fechaFin);
			Assert.Equal(expected, Sql(VaciarState));
		}

		[Fact]
		public void VaciarEstadoCFE_EE_Submit_ClearsOnceTheWorkerIsDone( )
		{
			Sql(VaciarRows);
			long empresaId = 2, cabId = 0;
			string serie = "";
			int nro = 0;
			DateTime ini = DateTime.MinValue, fin = DateTime.MinValue;
			new prcvaciarestadocfe_ee().executeSubmit(ref empresaId, ref cabId, ref serie, ref nro, ref ini, ref fin);
			string expected = "1/1:OK 1/2:OK 1/3:OK 2/2:";
			// The submitted worker finishes on its own, so the test polls up to 50 times at 100
			// ms, about five seconds, before the final assert.
			for (int i = 0; i < 50 && !expected.Equals(Sql(VaciarState)); i++)
				Thread.Sleep(100);
			Assert.Equal(expected, Sql(VaciarState));
		}
	}
}
