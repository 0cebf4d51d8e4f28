/*
 * Clears the inter-company status of FEFactura rows for one company, optionally narrowed by header
 * id, document series, document number and a range of FEFechaAlta. executePrivate binds the
 * filters through dynParam and opens the select cursor P008P2, whose SQL the helper class builds.
 * For each row it writes an empty status through the update cursor P008P3, keyed on that row's
 * EmpresaId, FEFechaAlta and FECabId, and marks the FEFactura cache as changed. cleanup then
 * commits the data stores. The ref parameters are copied in and handed back with the values they
 * came in with.
 */
using System;
using System.Data;
using GeneXus.Application;
using GeneXus.Cache;
using GeneXus.Data;
using GeneXus.Definitions;
using GeneXus.Http.Server;
using GeneXus.Mime;
using GeneXus.Procedure;
using GeneXus.Reorg;
using GeneXus.Text;
using GeneXus.Utils;
using System.Threading;
using GeneXus.Data.NTier;
using GeneXus.Data.NTier.ADO;
namespace GeneXus.Programs {
	public class prcvaciarestadocfe_ee : GXProcedure
	{
		public prcvaciarestadocfe_ee( )
		{
			context = new GxContext( ) ;
			DataStoreUtil.LoadDataStores( context);
			// dsDefault is kept so the loop can tell the smart cache that FEFactura changed.
			dsDefault = context.GetDataStore("Default");
			IsMain = true;
			context.SetDefaultTheme("Classic");
		}

		public prcvaciarestadocfe_ee( IGxContext context )
		{
			this.context = context;
			IsMain = false;
			dsDefault = context.GetDataStore("Default");
		}

		public void release( )
		{
		}

		public void execute( ref long aP0_empresaId ,
							 ref long aP1_FECabId ,
							 ref string aP2_FEIDDocSerie ,
							 ref int aP3_FEIDDocNro ,
							 ref DateTime aP4_FEFEchaAltaIni ,
							 ref DateTime aP5_FEFEchaAltaFin )
		{
			this.AV14empresaId = aP0_empresaId;
			this.AV8FECabId = aP1_FECabId;
			this.AV9FEIDDocSerie = aP2_FEIDDocSerie;
			this.AV10FEIDDocNro = aP3_FEIDDocNro;
			this.AV11FEFEchaAltaIni = aP4_FEFEchaAltaIni;
			this.AV12FEFEchaAltaFin = aP5_FEFEchaAltaFin;
			initialize();
			executePrivate();
			aP0_empresaId=this.AV14empresaId;
			aP1_FECabId=this.AV8FECabId;
			aP2_FEIDDocSerie=this.AV9FEIDDocSerie;
			aP3_FEIDDocNro=this.AV10FEIDDocNro;
			aP4_FEFEchaAltaIni=this.AV11FEFEchaAltaIni;
			aP5_FEFEchaAltaFin=this.AV12FEFEchaAltaFin;
		}

		public DateTime executeUdp( ref long aP0_empresaId ,
									ref long aP1_FECabId ,
									ref string aP2_FEIDDocSerie ,
									ref int aP3_FEIDDocNro ,
									ref DateTime aP4_FEFEchaAltaIni )
		{
			this.AV14empresaId = aP0_empresaId;
			this.AV8FECabId = aP1_FECabId;
			this.AV9FEIDDocSerie = aP2_FEIDDocSerie;
			this.AV10FEIDDocNro = aP3_FEIDDocNro;
			this.AV11FEFEchaAltaIni = aP4_FEFEchaAltaIni;
			this.AV12FEFEchaAltaFin = aP5_FEFEchaAltaFin;
			initialize();
			executePrivate();
			aP0_empresaId=this.AV14empresaId;
			aP1_FECabId=this.AV8FECabId;
			aP2_FEIDDocSerie=this.AV9FEIDDocSerie;
			aP3_FEIDDocNro=this.AV10FEIDDocNro;
			aP4_FEFEchaAltaIni=this.AV11FEFEchaAltaIni;
			aP5_FEFEchaAltaFin=this.AV12FEFEchaAltaFin;
			return AV12FEFEchaAltaFin ;
		}

		public void executeSubmit( ref long aP0_empresaId ,
								   ref long aP1_FECabId ,
								   ref string aP2_FEIDDocSerie ,
								   ref int aP3_FEIDDocNro ,
								   ref DateTime aP4_FEFEchaAltaIni ,
								   ref DateTime aP5_FEFEchaAltaFin )
		{
			prcvaciarestadocfe_ee objprcvaciarestadocfe_ee;
			objprcvaciarestadocfe_ee = new prcvaciarestadocfe_ee();
			objprcvaciarestadocfe_ee.AV14empresaId = aP0_empresaId;
			objprcvaciarestadocfe_ee.AV8FECabId = aP1_FECabId;
			objprcvaciarestadocfe_ee.AV9FEIDDocSerie = aP2_FEIDDocSerie;
			objprcvaciarestadocfe_ee.AV10FEIDDocNro = aP3_FEIDDocNro;
			objprcvaciarestadocfe_ee.AV11FEFEchaAltaIni = aP4_FEFEchaAltaIni;
			objprcvaciarestadocfe_ee.AV12FEFEchaAltaFin = aP5_FEFEchaAltaFin;
			objprcvaciarestadocfe_ee.context.SetSubmitInitialConfig(context);
			objprcvaciarestadocfe_ee.initialize();
			// The queued instance does the update on a pool thread, so this method returns before
			// the rows are cleared.
			ThreadPool.QueueUserWorkItem( new WaitCallback(executePrivateCatch), objprcvaciarestadocfe_ee);
			aP0_empresaId=this.AV14empresaId;
			aP1_FECabId=this.AV8FECabId;
			aP2_FEIDDocSerie=this.AV9FEIDDocSerie;
			aP3_FEIDDocNro=this.AV10FEIDDocNro;
			aP4_FEFEchaAltaIni=this.AV11FEFEchaAltaIni;
			aP5_FEFEchaAltaFin=this.AV12FEFEchaAltaFin;
		}

		private void executePrivateCatch( object stateInfo )
		{
			try
			{
				((prcvaciarestadocfe_ee)stateInfo).executePrivate();
			}
			catch ( Exception e )
			{
				GXUtil.SaveToEventLog("Design", e);
				throw;
			}
		}

		void executePrivate( )
		{
			// These values reach conditional_P008P2 by position through getDynamicStatement, which
			// casts each slot to a fixed type. Reordering this array without changing that cast
			// list breaks the query build.
			pr_default.dynParam(0, new Object[]{ new Object[]{
												 AV8FECabId ,
												 AV9FEIDDocSerie ,
												 AV10FEIDDocNro ,
												 AV11FEFEchaAltaIni ,
												 AV12FEFEchaAltaFin ,
												 A3FECabId ,
												 A5FEIDDocSerie ,
												 A6FEIDDocNro ,
												 A2FEFechaAlta ,
												 AV14empresaId ,
												 A1EmpresaId } ,
												 new int[]{
												 4, 7, 3, 8, 8, 4, 7, 10, 3, 10, 8, 4, 4
												 }
			});
			/* Using cursor P008P2 */
			pr_default.execute(0, new Object[] {AV14empresaId, AV8FECabId, AV9FEIDDocSerie, AV10FEIDDocNro, AV11FEFEchaAltaIni, AV12FEFEchaAltaFin});
			// The loop runs once per row that P008P2 returns, and readNext at its end moves to the
			// next row.
			while ( (pr_default.getStatus(0) != 101) )
			{
				A2FEFechaAlta = P008P2_A2FEFechaAlta[0];
				A6FEIDDocNro = P008P2_A6FEIDDocNro[0];
				n6FEIDDocNro = P008P2_n6FEIDDocNro[0];
				A5FEIDDocSerie = P008P2_A5FEIDDocSerie[0];
				n5FEIDDocSerie = P008P2_n5FEIDDocSerie[0];
				A3FECabId = P008P2_A3FECabId[0];
				A1EmpresaId = P008P2_A1EmpresaId[0];
				A232FEEstadoEntreEmpresas = P008P2_A232FEEstadoEntreEmpresas[0];
				n232FEEstadoEntreEmpresas = P008P2_n232FEEstadoEntreEmpresas[0];
				// The status is set to an empty string with its null flag false, so setParameters
				// writes "" and not SQL NULL.
				A232FEEstadoEntreEmpresas = "";
				n232FEEstadoEntreEmpresas = false;
				/* Using cursor P008P3 */
				pr_default.execute(1, new Object[] {n232FEEstadoEntreEmpresas, A232FEEstadoEntreEmpresas, A1EmpresaId, A2FEFechaAlta, A3FECabId});
				pr_default.close(1);
				// Without this, the smart cache is not told that FEFactura rows changed.
				dsDefault.SmartCacheProvider.SetUpdated("FEFactura") ;
				pr_default.readNext(0);
			}
			pr_default.close(0);
			cleanup();
		}

		public void cleanup( )
		{
			// The commit happens only here, after the loop, so all cleared rows are committed
			// together under this procedure's name.
			context.CommitDataStores("prcVaciarEstadoCFE_EE");
			CloseOpenCursors();
			if ( IsMain )
			{
				context.CloseConnections();
			}
			exitApplication();
		}

		protected void CloseOpenCursors( )
		{
		}

		public override void initialize( )
		{
			A5FEIDDocSerie = "";
			A2FEFechaAlta = DateTime.MinValue;
			P008P2_A2FEFechaAlta = new DateTime[] {DateTime.MinValue} ;
			P008P2_A6FEIDDocNro = new int[1] ;
			P008P2_n6FEIDDocNro = new bool[] {false} ;
			P008P2_A5FEIDDocSerie = new string[] {""} ;
			P008P2_n5FEIDDocSerie = new bool[] {false} ;
			P008P2_A3FECabId = new long[1] ;
			P008P2_A1EmpresaId = new long[1] ;
			P008P2_A232FEEstadoEntreEmpresas = new string[] {""} ;
			P008P2_n232FEEstadoEntreEmpresas = new bool[] {false} ;
			A232FEEstadoEntreEmpresas = "";
			// The one-element arrays are the row buffers that getResults fills. They must be
			// listed in the same order as the buf indexes there. The empty second entry stands for
			// the update cursor, which returns no rows.
			pr_default = new DataStoreProvider(context, new prcvaciarestadocfe_ee__default(),
				new Object[][] {
					new Object[] {
					P008P2_A2FEFechaAlta, P008P2_A6FEIDDocNro, P008P2_n6FEIDDocNro, P008P2_A5FEIDDocSerie, P008P2_n5FEIDDocSerie, P008P2_A3FECabId, P008P2_A1EmpresaId, P008P2_A232FEEstadoEntreEmpresas, P008P2_n232FEEstadoEntreEmpresas
					}
					, new Object[] {
					}
				}
			);
			context.Gx_err = 0;
		}

		private string A232FEEstadoEntreEmpresas ;
		private DateTime AV11FEFEchaAltaIni ;
		private DateTime AV12FEFEchaAltaFin ;
		private DateTime A2FEFechaAlta ;
		private int AV10FEIDDocNro ;
		private int A6FEIDDocNro ;
		private long AV14empresaId ;
		private long AV8FECabId ;
		private long A3FECabId ;
		private long A1EmpresaId ;
		private bool n6FEIDDocNro ;
		private bool n5FEIDDocSerie ;
		private bool n232FEEstadoEntreEmpresas ;
		private string AV9FEIDDocSerie ;
		private string A5FEIDDocSerie ;
		private IGxDataStore dsDefault ;
		private DateTime aP5_FEFEchaAltaFin ;
		private IDataStoreProvider pr_default ;
		private DateTime[] P008P2_A2FEFechaAlta ;
		private int[] P008P2_A6FEIDDocNro ;
		private bool[] P008P2_n6FEIDDocNro ;
		private string[] P008P2_A5FEIDDocSerie ;
		private bool[] P008P2_n5FEIDDocSerie ;
		private long[] P008P2_A3FECabId ;
		private long[] P008P2_A1EmpresaId ;
		private string[] P008P2_A232FEEstadoEntreEmpresas ;
		private bool[] P008P2_n232FEEstadoEntreEmpresas ;
	}

	/// <summary>
	/// Supplies the SQL, parameter binding and result reading for the two cursors used by
	/// prcvaciarestadocfe_ee.
	/// </summary>
	public class prcvaciarestadocfe_ee__default : DataStoreHelperBase, IDataStoreHelper
	{
		public ICursor[] getCursors( )
		{
			cursorDefinitions();
			return new Cursor[] {
			 new ForEachCursor(def[0])
			,new UpdateCursor(def[1])
			};
		}

		protected Object[] conditional_P008P2(IGxContext context, long AV8FECabId ,
											  string AV9FEIDDocSerie ,
											  int AV10FEIDDocNro ,
											  DateTime AV11FEFEchaAltaIni ,
											  DateTime AV12FEFEchaAltaFin ,
											  long A3FECabId ,
											  string A5FEIDDocSerie ,
											  int A6FEIDDocNro ,
											  DateTime A2FEFechaAlta ,
											  long AV14empresaId ,
											  long A1EmpresaId )
		{
			String sWhereString = "";
			String scmdbuf;
			short[] GXv_int3;
			GXv_int3 = new short [6];
			Object[] GXv_Object4;
			GXv_Object4 = new Object [2];
			// UPDLOCK makes SQL Server hold update locks on the read rows until the transaction
			// ends, so they stay locked while the loop rewrites them.
			scmdbuf = "SELECT [FEFechaAlta], [FEIDDocNro], [FEIDDocSerie], [FECabId], [EmpresaId], [FEEstadoEntreEmpresas] FROM [FEFactura] WITH (UPDLOCK)";
			scmdbuf = scmdbuf + " WHERE ([EmpresaId] = @AV14empresaId)";
			if ( ! (0==AV8FECabId) )
			{
				sWhereString = sWhereString + " and ([FECabId] = @AV8FECabId)";
			}
			else
			{
				// Slot 0 is never set, so the company parameter is bound in every case.
				GXv_int3[1] = 1;
			}
			// A series made only of spaces counts as blank and adds no condition.
			if ( ! String.IsNullOrEmpty(StringUtil.RTrim( AV9FEIDDocSerie)) )
			{
				sWhereString = sWhereString + " and ([FEIDDocSerie] = @AV9FEIDDocSerie)";
			}
			else
			{
				GXv_int3[2] = 1;
			}
			if ( ! (0==AV10FEIDDocNro) )
			{
				sWhereString = sWhereString + " and ([FEIDDocNro] = @AV10FEIDDocNro)";
			}
			else
			{
				GXv_int3[3] = 1;
			}
			if ( ! (DateTime.MinValue==AV11FEFEchaAltaIni) )
			{
				sWhereString = sWhereString + " and ([FEFechaAlta] >= @AV11FEFEchaAltaIni)";
			}
			else
			{
				GXv_int3[4] = 1;
			}
			if ( ! (DateTime.MinValue==AV12FEFEchaAltaFin) )
			{
				sWhereString = sWhereString + " and ([FEFechaAlta] <= @AV12FEFEchaAltaFin)";
			}
			else
			{
				GXv_int3[5] = 1;
			}
			scmdbuf = scmdbuf + sWhereString;
			// Ordering by EmpresaId adds no real ordering, since every row shares that one value.
			scmdbuf = scmdbuf + " ORDER BY [EmpresaId]";
			GXv_Object4[0] = scmdbuf;
			GXv_Object4[1] = GXv_int3;
			return GXv_Object4;
		}

		public override Object [] getDynamicStatement( int cursor ,
													   IGxContext context ,
													   Object [] dynConstraints )
		{
			switch ( cursor )
			{
					case 0 :
						// The casts follow the order of the dynParam array in executePrivate.
						return conditional_P008P2(context, (long)dynConstraints[0] , (string)dynConstraints[1] , (int)dynConstraints[2] , (DateTime)dynConstraints[3] , (DateTime)dynConstraints[4] , (long)dynConstraints[5] , (string)dynConstraints[6] , (int)dynConstraints[7] , (DateTime)dynConstraints[8] , (long)dynConstraints[9] , (long)dynConstraints[10] );
			}
			return base.getDynamicStatement(cursor, context, dynConstraints);
		}

		public void getResults( int cursor ,
								IFieldGetter rslt ,
								Object[] buf )
		{
			switch ( cursor )
			{
					// Column numbers are 1-based and follow the SELECT list. Each wasNull call
					// follows the read of the same column, so the null flags match their values.
					case 0 :
						((DateTime[]) buf[0])[0] = rslt.getGXDate(1);
						((int[]) buf[1])[0] = rslt.getInt(2);
						((bool[]) buf[2])[0] = rslt.wasNull(2);
						((string[]) buf[3])[0] = rslt.getVarchar(3);
						((bool[]) buf[4])[0] = rslt.wasNull(3);
						((long[]) buf[5])[0] = rslt.getLong(4);
						((long[]) buf[6])[0] = rslt.getLong(5);
						((string[]) buf[7])[0] = rslt.getString(6, 2);
						((bool[]) buf[8])[0] = rslt.wasNull(6);
						return;
			}
		}

		public void setParameters( int cursor ,
								   IFieldSetter stmt ,
								   Object[] parms )
		{
			switch ( cursor )
			{
					case 0 :
						short sIdx;
						sIdx = 0;
						// parms holds the six flags from conditional_P008P2 in slots 0 to 5, then
						// the execute values in slots 6 to 11. sIdx advances only for bound
						// values, so the positions stay contiguous. In the example above, the
						// company binds at 1 and the series at 2.
						if ( (short) parms[0] == 0 )
						{
							sIdx = (short)(sIdx+1);
							stmt.SetParameter(sIdx, (long)parms[6]);
						}
						if ( (short) parms[1] == 0 )
						{
							sIdx = (short)(sIdx+1);
							stmt.SetParameter(sIdx, (long)parms[7]);
						}
						if ( (short) parms[2] == 0 )
						{
							sIdx = (short)(sIdx+1);
							stmt.SetParameter(sIdx, (string)parms[8]);
						}
						if ( (short) parms[3] == 0 )
						{
							sIdx = (short)(sIdx+1);
							stmt.SetParameter(sIdx, (int)parms[9]);
						}
						if ( (short) parms[4] == 0 )
						{
							sIdx = (short)(sIdx+1);
							stmt.SetParameter(sIdx, (DateTime)parms[10]);
						}
						if ( (short) parms[5] == 0 )
						{
							sIdx = (short)(sIdx+1);
							stmt.SetParameter(sIdx, (DateTime)parms[11]);
						}
						return;
					case 1 :
						// A true null flag writes SQL NULL. executePrivate always passes false, so
						// an empty string is stored.
						if ( (bool)parms[0] )
						{
							stmt.setNull( 1 , SqlDbType.Char );
						}
						else
						{
							stmt.SetParameter(1, (string)parms[1]);
						}
						stmt.SetParameter(2, (long)parms[2]);
						stmt.SetParameter(3, (DateTime)parms[3]);
						stmt.SetParameter(4, (long)parms[4]);
						return;
			}
		}

		/// <summary>
		/// The definitions are static: they are built once on the first getCursors call and shared
		/// by every helper instance.
		/// </summary>
		private static CursorDef[] def;
		private void cursorDefinitions( )
		{
			if ( def == null )
			{
				Object[] prmP008P3;
				// The update key parameters use the same types and sizes as the matching select
				// parameters, so the values read from a row bind back unchanged.
				prmP008P3 = new Object[] {
				new Object[] {"@FEEstadoEntreEmpresas",SqlDbType.Char,2,0} ,
				new Object[] {"@EmpresaId",SqlDbType.Decimal,18,0} ,
				new Object[] {"@FEFechaAlta",SqlDbType.DateTime,8,0} ,
				new Object[] {"@FECabId",SqlDbType.Decimal,15,0}
				};
				Object[] prmP008P2;
				prmP008P2 = new Object[] {
				new Object[] {"@AV14empresaId",SqlDbType.Decimal,18,0} ,
				new Object[] {"@AV8FECabId",SqlDbType.Decimal,15,0} ,
				new Object[] {"@AV9FEIDDocSerie",SqlDbType.VarChar,2,0} ,
				new Object[] {"@AV10FEIDDocNro",SqlDbType.Int,7,0} ,
				new Object[] {"@AV11FEFEchaAltaIni",SqlDbType.DateTime,8,0} ,
				new Object[] {"@AV12FEFEchaAltaFin",SqlDbType.DateTime,8,0}
				};
				// P008P3 updates by the same three key columns the loop copies from each row read
				// through P008P2.
				def = new CursorDef[] {
					 new CursorDef("P008P2", "scmdbuf", true, GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK, false, this,prmP008P2, 1,0,true,false )
					,new CursorDef("P008P3", "UPDATE [FEFactura] SET [FEEstadoEntreEmpresas]=@FEEstadoEntreEmpresas  WHERE [EmpresaId] = @EmpresaId AND [FEFechaAlta] = @FEFechaAlta AND [FECabId] = @FECabId", GxErrorMask.GX_NOMASK | GxErrorMask.GX_MASKLOOPLOCK,prmP008P3)
				};
			}
		}
	}

}
