/*
 * Converts a total into the local amount. A total whose currency is "UYU" is kept as is; any other
 * currency is multiplied by the given rate, unless the rate is zero. The result is truncated to
 * two decimals. Each entry point copies its inputs into private fields, resets the output, calls
 * initialize and then executePrivate, which computes the value and runs cleanup.
 */
using System;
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
namespace GeneXus.Programs {
	public class prcconvertirtotal : GXProcedure
	{
		public prcconvertirtotal( )
		{
			// Without a caller's context this instance builds its own and sets IsMain, so cleanup
			// also closes the connections it opened.
			context = new GxContext( ) ;
			DataStoreUtil.LoadDataStores( context);
			IsMain = true;
			context.SetDefaultTheme("Classic");
		}

		public prcconvertirtotal( IGxContext context )
		{
			// A shared context belongs to the caller, so IsMain stays false and cleanup leaves its
			// connections open.
			this.context = context;
			IsMain = false;
		}

		public void release( )
		{
		}

		public void execute( decimal aP0_total ,
							 string aP1_tipoMoneda ,
							 decimal aP2_Cotizacion ,
							 out decimal aP3_totalconvertido )
		{
			this.AV9total = aP0_total;
			this.AV11tipoMoneda = aP1_tipoMoneda;
			this.AV10Cotizacion = aP2_Cotizacion;
			this.AV8totalconvertido = 0 ;
			initialize();
			executePrivate();
			aP3_totalconvertido=this.AV8totalconvertido;
		}

		public decimal executeUdp( decimal aP0_total ,
								   string aP1_tipoMoneda ,
								   decimal aP2_Cotizacion )
		{
			this.AV9total = aP0_total;
			this.AV11tipoMoneda = aP1_tipoMoneda;
			this.AV10Cotizacion = aP2_Cotizacion;
			this.AV8totalconvertido = 0 ;
			initialize();
			executePrivate();
			return AV8totalconvertido ;
		}

		public void executeSubmit( decimal aP0_total ,
								   string aP1_tipoMoneda ,
								   decimal aP2_Cotizacion ,
								   out decimal aP3_totalconvertido )
		{
			prcconvertirtotal objprcconvertirtotal;
			objprcconvertirtotal = new prcconvertirtotal();
			objprcconvertirtotal.AV9total = aP0_total;
			objprcconvertirtotal.AV11tipoMoneda = aP1_tipoMoneda;
			objprcconvertirtotal.AV10Cotizacion = aP2_Cotizacion;
			objprcconvertirtotal.AV8totalconvertido = 0 ;
			objprcconvertirtotal.context.SetSubmitInitialConfig(context);
			objprcconvertirtotal.initialize();
			// The work runs on a thread-pool thread with a separate instance, so this method
			// returns without waiting for it.
			ThreadPool.QueueUserWorkItem( new WaitCallback(executePrivateCatch), objprcconvertirtotal);
			aP3_totalconvertido=this.AV8totalconvertido;
		}

		private void executePrivateCatch( object stateInfo )
		{
			try
			{
				((prcconvertirtotal)stateInfo).executePrivate();
			}
			catch ( Exception e )
			{
				GXUtil.SaveToEventLog("Design", e);
				// The exception is logged first and then rethrown from the pool thread.
				throw;
			}
		}

		void executePrivate( )
		{
			if ( StringUtil.StrCmp(AV11tipoMoneda, "UYU") == 0 )
			{
				AV8totalconvertido = AV9total;
			}
			else
			{
				// A zero rate leaves the total unconverted instead of turning it into zero.
				if ( AV10Cotizacion == 0 )
				{
					AV8totalconvertido = AV9total;
				}
				else
				{
					AV8totalconvertido = AV9total*AV10Cotizacion;
				}
			}
			// Example: total 100.567 at rate 39.5 gives 3972.3965, which is cut to 3972.39 and not
			// rounded up.
			AV8totalconvertido = NumberUtil.Trunc( AV8totalconvertido, 2);
			cleanup();
		}

		public void cleanup( )
		{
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
			context.Gx_err = 0;
		}

		private decimal AV9total ;
		private decimal AV10Cotizacion ;
		private decimal AV8totalconvertido ;
		private string AV11tipoMoneda ;
	}

}
