/*
 * Rechecks the FEFactura rows that share a company, document series and number and fall inside an
 * inclusive FEFechaAlta range, leaving out one given FECabId, and rewrites their FECabSuperaTope
 * and FECabEstadoFactura. execute copies the arguments into the AV fields, initialize builds the
 * one-row buffers and the data store provider, and executePrivate walks the SELECT cursor and
 * writes each row back through the UPDATE cursor. For six document types it converts the summed
 * amounts and asks prcverificaui whether the total exceeds the limit. The __default class supplies
 * the SQL, the parameter lists and the column-to-buffer mapping, which must stay aligned with
 * initialize. cleanup commits the work and, for a top-level instance, closes connections.
 */
using System;
using System.Threading;
using GeneXus.Utils;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Data;
using GeneXus.Data.ADO;
using GeneXus.Data.NTier;
using GeneXus.Data.NTier.ADO;

namespace GeneXus.Programs {
   public class prcrecalculartopeui : GXProcedure
   {
      /// <summary>
      /// Standalone entry: builds its own context and loads the data stores; IsMain true makes
      /// cleanup close the connections afterwards.
      /// </summary>
      public prcrecalculartopeui( )
      {
         context = new GxContext( );
         DataStoreUtil.LoadDataStores( context);
         dsDefault = context.GetDataStore("Default");

         IsMain = true;
         context.SetDefaultTheme("Classic");
      }

      /// <summary>
      /// Nested entry: reuses the caller's context, so its commit and connections belong to that
      /// caller, and IsMain false keeps cleanup from closing them.
      /// </summary>
      public prcrecalculartopeui( IGxContext context )
      {
         this.context = context;
         IsMain = false;
         dsDefault = context.GetDataStore("Default");
      }

      public void release( )
      {
      }

      /// <summary>
      /// Runs synchronously: the refs go into the AV fields, initialize must run before
      /// executePrivate because it creates pr_default, and the refs then receive the AV values.
      /// executePrivate only reads the AV fields, so the callers get back the values they passed
      /// in.
      /// </summary>
      public void execute( ref long aP0_empresaId ,
                           ref long aP1_FECabId ,
                           ref string aP2_FEIDDocSerie ,
                           ref int aP3_FEIDDocNro ,
                           ref DateTime aP4_FEFEchaAltaIni ,
                           ref DateTime aP5_FEFEchaAltaFin )
      {
         this.AV18empresaId = aP0_empresaId;
         this.AV8FECabId = aP1_FECabId;
         this.AV9FEIDDocSerie = aP2_FEIDDocSerie;
         this.AV10FEIDDocNro = aP3_FEIDDocNro;
         this.AV11FEFEchaAltaIni = aP4_FEFEchaAltaIni;
         this.AV12FEFEchaAltaFin = aP5_FEFEchaAltaFin;
         initialize();
         executePrivate();
         aP0_empresaId=this.AV18empresaId;
         aP1_FECabId=this.AV8FECabId;
         aP2_FEIDDocSerie=this.AV9FEIDDocSerie;
         aP3_FEIDDocNro=this.AV10FEIDDocNro;
         aP4_FEFEchaAltaIni=this.AV11FEFEchaAltaIni;
         aP5_FEFEchaAltaFin=this.AV12FEFEchaAltaFin;
      }

      /// <summary>
      /// The end of the date range comes from the aP5_FEFEchaAltaFin field rather than a parameter,
      /// and the final AV12FEFEchaAltaFin is returned in its place.
      /// </summary>
      public DateTime executeUdp( ref long aP0_empresaId ,
                                  ref long aP1_FECabId ,
                                  ref string aP2_FEIDDocSerie ,
                                  ref int aP3_FEIDDocNro ,
                                  ref DateTime aP4_FEFEchaAltaIni )
      {
         this.AV18empresaId = aP0_empresaId;
         this.AV8FECabId = aP1_FECabId;
         this.AV9FEIDDocSerie = aP2_FEIDDocSerie;
         this.AV10FEIDDocNro = aP3_FEIDDocNro;
         this.AV11FEFEchaAltaIni = aP4_FEFEchaAltaIni;
         this.AV12FEFEchaAltaFin = aP5_FEFEchaAltaFin;
         initialize();
         executePrivate();
         aP0_empresaId=this.AV18empresaId;
         aP1_FECabId=this.AV8FECabId;
         aP2_FEIDDocSerie=this.AV9FEIDDocSerie;
         aP3_FEIDDocNro=this.AV10FEIDDocNro;
         aP4_FEFEchaAltaIni=this.AV11FEFEchaAltaIni;
         aP5_FEFEchaAltaFin=this.AV12FEFEchaAltaFin;
         return AV12FEFEchaAltaFin ;
      }

      /// <summary>
      /// Queues the run on a separate instance in the thread pool and returns without waiting. The
      /// refs are then filled from this instance's own fields, not the queued object's.
      /// </summary>
      public void executeSubmit( ref long aP0_empresaId ,
                                 ref long aP1_FECabId ,
                                 ref string aP2_FEIDDocSerie ,
                                 ref int aP3_FEIDDocNro ,
                                 ref DateTime aP4_FEFEchaAltaIni ,
                                 ref DateTime aP5_FEFEchaAltaFin )
      {
         prcrecalculartopeui objprcrecalculartopeui;
         objprcrecalculartopeui = new prcrecalculartopeui();
         objprcrecalculartopeui.AV18empresaId = aP0_empresaId;
         objprcrecalculartopeui.AV8FECabId = aP1_FECabId;
         objprcrecalculartopeui.AV9FEIDDocSerie = aP2_FEIDDocSerie;
         objprcrecalculartopeui.AV10FEIDDocNro = aP3_FEIDDocNro;
         objprcrecalculartopeui.AV11FEFEchaAltaIni = aP4_FEFEchaAltaIni;
         objprcrecalculartopeui.AV12FEFEchaAltaFin = aP5_FEFEchaAltaFin;
         // The new instance built its own context; this copies the submitting context's setup into
         // it before initialize opens the provider.
         objprcrecalculartopeui.context.SetSubmitInitialConfig(context);
         objprcrecalculartopeui.initialize();
         ThreadPool.QueueUserWorkItem( new WaitCallback( executePrivateCatch ), objprcrecalculartopeui);
         aP0_empresaId=this.AV18empresaId;
         aP1_FECabId=this.AV8FECabId;
         aP2_FEIDDocSerie=this.AV9FEIDDocSerie;
         aP3_FEIDDocNro=this.AV10FEIDDocNro;
         aP4_FEFEchaAltaIni=this.AV11FEFEchaAltaIni;
         aP5_FEFEchaAltaFin=this.AV12FEFEchaAltaFin;
      }

      /// <summary>
      /// Thread-pool callback: the state object is the instance queued by executeSubmit. An
      /// exception is written to the event log under "Design" and then rethrown on the pool thread.
      /// </summary>
      private void executePrivateCatch( object stateInfo )
      {
         try
         {
            ((prcrecalculartopeui)stateInfo).executePrivate();
         }
         catch ( Exception e )
         {
            GXUtil.SaveToEventLog("Design", e);
            throw ;
         }
      }

      private void executePrivate( )
      {
         // Hands the filter values and the row fields to the datastore's dynamic-parameter
         // handling for cursor 0 before it is opened; the integer array goes with them unchanged.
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
                                              AV18empresaId ,
                                              A1EmpresaId } ,
                                              new int[]{
                                              4, 7, 3, 8, 8, 4, 7, 10, 3, 10, 8, 4, 4
                                              }
         });
         /* Using cursor P008Q2 */
         pr_default.execute(0, new Object[] {AV18empresaId, AV8FECabId, AV9FEIDDocSerie, AV10FEIDDocNro, AV11FEFEchaAltaIni, AV12FEFEchaAltaFin});
         // The loop ends when cursor 0 reports status 101; each pass moves the cursor forward with
         // readNext at its end.
         while ( (pr_default.getStatus(0) != 101) )
         {
            // The cursor fills one-element buffers through getResults, so each row's values are
            // copied from index 0 into the A fields and the n null flags.
            A2FEFechaAlta = P008Q2_A2FEFechaAlta[0];
            A6FEIDDocNro = P008Q2_A6FEIDDocNro[0];
            n6FEIDDocNro = P008Q2_n6FEIDDocNro[0];
            A5FEIDDocSerie = P008Q2_A5FEIDDocSerie[0];
            n5FEIDDocSerie = P008Q2_n5FEIDDocSerie[0];
            A3FECabId = P008Q2_A3FECabId[0];
            A1EmpresaId = P008Q2_A1EmpresaId[0];
            A4FEIDDocTipoCFE = P008Q2_A4FEIDDocTipoCFE[0];
            n4FEIDDocTipoCFE = P008Q2_n4FEIDDocTipoCFE[0];
            A42FETOTMntNetoIVAOtra = P008Q2_A42FETOTMntNetoIVAOtra[0];
            n42FETOTMntNetoIVAOtra = P008Q2_n42FETOTMntNetoIVAOtra[0];
            A41FETOTMntNetoIVATasaBasica = P008Q2_A41FETOTMntNetoIVATasaBasica[0];
            n41FETOTMntNetoIVATasaBasica = P008Q2_n41FETOTMntNetoIVATasaBasica[0];
            A40FETOTMntNetoIvaTasaMin = P008Q2_A40FETOTMntNetoIvaTasaMin[0];
            n40FETOTMntNetoIvaTasaMin = P008Q2_n40FETOTMntNetoIvaTasaMin[0];
            A39FETOTMntIVaenSusp = P008Q2_A39FETOTMntIVaenSusp[0];
            n39FETOTMntIVaenSusp = P008Q2_n39FETOTMntIVaenSusp[0];
            A38FETOTMntImpuestoPerc = P008Q2_A38FETOTMntImpuestoPerc[0];
            n38FETOTMntImpuestoPerc = P008Q2_n38FETOTMntImpuestoPerc[0];
            A37FETOTMntExpoyAsim = P008Q2_A37FETOTMntExpoyAsim[0];
            n37FETOTMntExpoyAsim = P008Q2_n37FETOTMntExpoyAsim[0];
            A36FETOTMntNoGrv = P008Q2_A36FETOTMntNoGrv[0];
            n36FETOTMntNoGrv = P008Q2_n36FETOTMntNoGrv[0];
            A35FETOTTpoCambio = P008Q2_A35FETOTTpoCambio[0];
            n35FETOTTpoCambio = P008Q2_n35FETOTTpoCambio[0];
            A34FETOTTpoMoneda = P008Q2_A34FETOTTpoMoneda[0];
            n34FETOTTpoMoneda = P008Q2_n34FETOTTpoMoneda[0];
            A7FEIDDocFchEmis = P008Q2_A7FEIDDocFchEmis[0];
            n7FEIDDocFchEmis = P008Q2_n7FEIDDocFchEmis[0];
            A225FECabSuperaTope = P008Q2_A225FECabSuperaTope[0];
            n225FECabSuperaTope = P008Q2_n225FECabSuperaTope[0];
            A103FECabEstadoFactura = P008Q2_A103FECabEstadoFactura[0];
            n103FECabEstadoFactura = P008Q2_n103FECabEstadoFactura[0];
            A104FECabFechaResumen = P008Q2_A104FECabFechaResumen[0];
            n104FECabFechaResumen = P008Q2_n104FECabFechaResumen[0];
            // Only types 101–103 and 201–203 are recalculated; any other row skips the check but
            // is still written back unchanged by the UPDATE below.
            if ( ( ( A4FEIDDocTipoCFE >= 101 ) && ( A4FEIDDocTipoCFE <= 103 ) ) || ( ( A4FEIDDocTipoCFE >= 201 ) && ( A4FEIDDocTipoCFE <= 203 ) ) )
            {
               // The seven amount columns are added without checking their null flags. For
               // example, NoGrv 100, NetoIVATasaBasica 1000 and the other five 0 give 1100, which
               // prcconvertirtotal then converts using the row's currency and exchange rate.
               AV16totalSinTransformar = A36FETOTMntNoGrv+A37FETOTMntExpoyAsim+A38FETOTMntImpuestoPerc+A39FETOTMntIVaenSusp+A40FETOTMntNetoIvaTasaMin+A41FETOTMntNetoIVATasaBasica+A42FETOTMntNetoIVAOtra;
               new prcconvertirtotal(context ).execute(  AV16totalSinTransformar,  A34FETOTTpoMoneda,  A35FETOTTpoCambio, out  AV15total) ;
               // prcverificaui compares the converted total against the limit for the emission
               // date and sets AV17supera.
               new prcverificaui(context ).execute(  A7FEIDDocFchEmis,  AV15total, out  AV17supera) ;
               // Flag 0 with state "AE" and an exceeded limit goes to flag 1 and state "FS", and
               // the summary for FECabFechaResumen is marked pending. Flag 0 in any other state
               // stays as it is and marks nothing.
               if ( A225FECabSuperaTope == 0 )
               {
                  if ( ( StringUtil.StrCmp(A103FECabEstadoFactura, "AE") == 0 ) && ( AV17supera ) )
                  {
                     A225FECabSuperaTope = 1;
                     // Clearing the null flag makes the UPDATE, which passes each flag ahead of
                     // its value, store the new value instead of NULL.
                     n225FECabSuperaTope = false;
                     A103FECabEstadoFactura = "FS";
                     n103FECabEstadoFactura = false;
                     new marcarresumencomopendiente(context ).execute(  A1EmpresaId,  A104FECabFechaResumen) ;
                  }
               }
               else
               {
                  // Flag already nonzero: it goes back to 0 only when the total no longer exceeds
                  // the limit. The state is left unchanged, and the summary is marked pending
                  // either way.
                  if ( ! AV17supera )
                  {
                     A225FECabSuperaTope = 0;
                     n225FECabSuperaTope = false;
                  }
                  new marcarresumencomopendiente(context ).execute(  A1EmpresaId,  A104FECabFechaResumen) ;
               }
            }
            /* Using cursor P008Q3 */
            pr_default.execute(1, new Object[] {n225FECabSuperaTope, A225FECabSuperaTope, n103FECabEstadoFactura, A103FECabEstadoFactura, A1EmpresaId, A2FEFechaAlta, A3FECabId});
            // The UPDATE runs for every fetched row and is keyed by EmpresaId, FEFechaAlta and
            // FECabId. It is closed at once so it can run again on the next pass.
            pr_default.close(1);
            // Marks FEFactura as changed for the data store's smart cache on each pass, so cached
            // reads of the table are refreshed.
            dsDefault.SmartCacheProvider.SetUpdated("FEFactura") ;
            pr_default.readNext(0);
         }
         pr_default.close(0);
         // cleanup commits here, so the row updates and the update locks taken by the SELECT last
         // until this point.
         cleanup();
      }

      /// <summary>
      /// Commits the data stores under the procedure's name, then closes connections only for an
      /// instance built with the parameterless constructor, and ends through exitApplication.
      /// </summary>
      public void cleanup( )
      {
         context.CommitDataStores( "prcRecalcularTopeUI");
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

      /// <summary>
      /// Resets the row fields and allocates one-element buffers. The order in the buffer array
      /// given to the DataStoreProvider must match the buf indices written by getResults; cursor 1
      /// gets no buffers because it returns no rows.
      /// </summary>
      public override void initialize( )
      {
         A5FEIDDocSerie = "";
         A2FEFechaAlta = DateTime.MinValue;
         P008Q2_A2FEFechaAlta = new DateTime[] {DateTime.MinValue} ;
         P008Q2_A6FEIDDocNro = new int[1] ;
         P008Q2_n6FEIDDocNro = new bool[] {false} ;
         P008Q2_A5FEIDDocSerie = new string[] {""} ;
         P008Q2_n5FEIDDocSerie = new bool[] {false} ;
         P008Q2_A3FECabId = new long[1] ;
         P008Q2_A1EmpresaId = new long[1] ;
         P008Q2_A4FEIDDocTipoCFE = new short[1] ;
         P008Q2_n4FEIDDocTipoCFE = new bool[] {false} ;
         P008Q2_A42FETOTMntNetoIVAOtra = new decimal[1] ;
         P008Q2_n42FETOTMntNetoIVAOtra = new bool[] {false} ;
         P008Q2_A41FETOTMntNetoIVATasaBasica = new decimal[1] ;
         P008Q2_n41FETOTMntNetoIVATasaBasica = new bool[] {false} ;
         P008Q2_A40FETOTMntNetoIvaTasaMin = new decimal[1] ;
         P008Q2_n40FETOTMntNetoIvaTasaMin = new bool[] {false} ;
         P008Q2_A39FETOTMntIVaenSusp = new decimal[1] ;
         P008Q2_n39FETOTMntIVaenSusp = new bool[] {false} ;
         P008Q2_A38FETOTMntImpuestoPerc = new decimal[1] ;
         P008Q2_n38FETOTMntImpuestoPerc = new bool[] {false} ;
         P008Q2_A37FETOTMntExpoyAsim = new decimal[1] ;
         P008Q2_n37FETOTMntExpoyAsim = new bool[] {false} ;
         P008Q2_A36FETOTMntNoGrv = new decimal[1] ;
         P008Q2_n36FETOTMntNoGrv = new bool[] {false} ;
         P008Q2_A35FETOTTpoCambio = new decimal[1] ;
         P008Q2_n35FETOTTpoCambio = new bool[] {false} ;
         P008Q2_A34FETOTTpoMoneda = new string[] {""} ;
         P008Q2_n34FETOTTpoMoneda = new bool[] {false} ;
         P008Q2_A7FEIDDocFchEmis = new DateTime[] {DateTime.MinValue} ;
         P008Q2_n7FEIDDocFchEmis = new bool[] {false} ;
         P008Q2_A225FECabSuperaTope = new short[1] ;
         P008Q2_n225FECabSuperaTope = new bool[] {false} ;
         P008Q2_A103FECabEstadoFactura = new string[] {""} ;
         P008Q2_n103FECabEstadoFactura = new bool[] {false} ;
         P008Q2_A104FECabFechaResumen = new DateTime[] {DateTime.MinValue} ;
         P008Q2_n104FECabFechaResumen = new bool[] {false} ;
         A34FETOTTpoMoneda = "";
         A7FEIDDocFchEmis = DateTime.MinValue;
         A103FECabEstadoFactura = "";
         A104FECabFechaResumen = DateTime.MinValue;
         pr_default = new DataStoreProvider(context, new prcrecalculartopeui__default(),
            new Object[][] {
                new Object[] {
               P008Q2_A2FEFechaAlta, P008Q2_A6FEIDDocNro, P008Q2_n6FEIDDocNro, P008Q2_A5FEIDDocSerie, P008Q2_n5FEIDDocSerie, P008Q2_A3FECabId, P008Q2_A1EmpresaId, P008Q2_A4FEIDDocTipoCFE, P008Q2_n4FEIDDocTipoCFE, P008Q2_A42FETOTMntNetoIVAOtra,
               P008Q2_n42FETOTMntNetoIVAOtra, P008Q2_A41FETOTMntNetoIVATasaBasica, P008Q2_n41FETOTMntNetoIVATasaBasica, P008Q2_A40FETOTMntNetoIvaTasaMin, P008Q2_n40FETOTMntNetoIvaTasaMin, P008Q2_A39FETOTMntIVaenSusp, P008Q2_n39FETOTMntIVaenSusp, P008Q2_A38FETOTMntImpuestoPerc, P008Q2_n38FETOTMntImpuestoPerc, P008Q2_A37FETOTMntExpoyAsim,
               P008Q2_n37FETOTMntExpoyAsim, P008Q2_A36FETOTMntNoGrv, P008Q2_n36FETOTMntNoGrv, P008Q2_A35FETOTTpoCambio, P008Q2_n35FETOTTpoCambio, P008Q2_A34FETOTTpoMoneda, P008Q2_n34FETOTTpoMoneda, P008Q2_A7FEIDDocFchEmis, P008Q2_n7FEIDDocFchEmis, P008Q2_A225FECabSuperaTope,
               P008Q2_n225FECabSuperaTope, P008Q2_A103FECabEstadoFactura, P008Q2_n103FECabEstadoFactura, P008Q2_A104FECabFechaResumen, P008Q2_n104FECabFechaResumen
               }
               , new Object[] {
               }
            }
         );
         // Clears the context's error code before executePrivate runs.
         context.Gx_err = 0;
      }

      /// <summary>
      /// A-prefixed fields hold the current row; AV-prefixed fields hold the arguments and the
      /// working values.
      /// </summary>
      private short A4FEIDDocTipoCFE ;
      private short A225FECabSuperaTope ;
      private int AV10FEIDDocNro ;
      private int A6FEIDDocNro ;
      private long AV18empresaId ;
      private long AV8FECabId ;
      private long A3FECabId ;
      private long A1EmpresaId ;
      private decimal A42FETOTMntNetoIVAOtra ;
      private decimal A41FETOTMntNetoIVATasaBasica ;
      private decimal A40FETOTMntNetoIvaTasaMin ;
      private decimal A39FETOTMntIVaenSusp ;
      private decimal A38FETOTMntImpuestoPerc ;
      private decimal A37FETOTMntExpoyAsim ;
      private decimal A36FETOTMntNoGrv ;
      private decimal A35FETOTTpoCambio ;
      private decimal AV16totalSinTransformar ;
      private decimal AV15total ;
      private string A103FECabEstadoFactura ;
      private DateTime AV11FEFEchaAltaIni ;
      private DateTime AV12FEFEchaAltaFin ;
      private DateTime A2FEFechaAlta ;
      private DateTime A7FEIDDocFchEmis ;
      private DateTime A104FECabFechaResumen ;
      /// <summary>
      /// Null indicators for the matching A fields, taken from wasNull; the UPDATE sends the two
      /// flags for the written columns ahead of their values.
      /// </summary>
      private bool n6FEIDDocNro ;
      private bool n5FEIDDocSerie ;
      private bool n4FEIDDocTipoCFE ;
      private bool n42FETOTMntNetoIVAOtra ;
      private bool n41FETOTMntNetoIVATasaBasica ;
      private bool n40FETOTMntNetoIvaTasaMin ;
      private bool n39FETOTMntIVaenSusp ;
      private bool n38FETOTMntImpuestoPerc ;
      private bool n37FETOTMntExpoyAsim ;
      private bool n36FETOTMntNoGrv ;
      private bool n35FETOTTpoCambio ;
      private bool n34FETOTTpoMoneda ;
      private bool n7FEIDDocFchEmis ;
      private bool n225FECabSuperaTope ;
      private bool n103FECabEstadoFactura ;
      private bool n104FECabFechaResumen ;
      private bool AV17supera ;
      private string AV9FEIDDocSerie ;
      private string A5FEIDDocSerie ;
      private string A34FETOTTpoMoneda ;
      private IGxDataStore dsDefault ;
      /// <summary>
      /// Read by executeUdp as the end of the date range; it is not set anywhere in this class.
      /// </summary>
      private DateTime aP5_FEFEchaAltaFin ;
      private IDataStoreProvider pr_default ;
      /// <summary>
      /// One-element receive buffers for cursor P008Q2, refilled on every fetch.
      /// </summary>
      private DateTime[] P008Q2_A2FEFechaAlta ;
      private int[] P008Q2_A6FEIDDocNro ;
      private bool[] P008Q2_n6FEIDDocNro ;
      private string[] P008Q2_A5FEIDDocSerie ;
      private bool[] P008Q2_n5FEIDDocSerie ;
      private long[] P008Q2_A3FECabId ;
      private long[] P008Q2_A1EmpresaId ;
      private short[] P008Q2_A4FEIDDocTipoCFE ;
      private bool[] P008Q2_n4FEIDDocTipoCFE ;
      private decimal[] P008Q2_A42FETOTMntNetoIVAOtra ;
      private bool[] P008Q2_n42FETOTMntNetoIVAOtra ;
      private decimal[] P008Q2_A41FETOTMntNetoIVATasaBasica ;
      private bool[] P008Q2_n41FETOTMntNetoIVATasaBasica ;
      private decimal[] P008Q2_A40FETOTMntNetoIvaTasaMin ;
      private bool[] P008Q2_n40FETOTMntNetoIvaTasaMin ;
      private decimal[] P008Q2_A39FETOTMntIVaenSusp ;
      private bool[] P008Q2_n39FETOTMntIVaenSusp ;
      private decimal[] P008Q2_A38FETOTMntImpuestoPerc ;
      private bool[] P008Q2_n38FETOTMntImpuestoPerc ;
      private decimal[] P008Q2_A37FETOTMntExpoyAsim ;
      private bool[] P008Q2_n37FETOTMntExpoyAsim ;
      private decimal[] P008Q2_A36FETOTMntNoGrv ;
      private bool[] P008Q2_n36FETOTMntNoGrv ;
      private decimal[] P008Q2_A35FETOTTpoCambio ;
      private bool[] P008Q2_n35FETOTTpoCambio ;
      private string[] P008Q2_A34FETOTTpoMoneda ;
      private bool[] P008Q2_n34FETOTTpoMoneda ;
      private DateTime[] P008Q2_A7FEIDDocFchEmis ;
      private bool[] P008Q2_n7FEIDDocFchEmis ;
      private short[] P008Q2_A225FECabSuperaTope ;
      private bool[] P008Q2_n225FECabSuperaTope ;
      private string[] P008Q2_A103FECabEstadoFactura ;
      private bool[] P008Q2_n103FECabEstadoFactura ;
      private DateTime[] P008Q2_A104FECabFechaResumen ;
      private bool[] P008Q2_n104FECabFechaResumen ;
   }

   /// <summary>
   /// Describes the two cursors used by the procedure: index 0 is the locking SELECT and index 1 is
   /// the UPDATE, matching the numbers passed to pr_default.execute.
   /// </summary>
   public class prcrecalculartopeui__default : DataStoreHelperBase, IDataStoreHelper
   {
      public ICursor[] getCursors( )
      {
         // The definitions are built before the cursor objects so that def[0] and def[1] exist
         // when they are wrapped.
         cursorDefinitions();
         return new Cursor[] {
          new ForEachCursor(def[0])
         ,new UpdateCursor(def[1])
       };
   }

   /// <summary>
   /// Static, so the definitions are built on the first call and shared by every later instance.
   /// </summary>
   private static CursorDef[] def;
   private void cursorDefinitions( )
   {
      if ( def != null )
         return;
      String cmdBufferDatastore;
      Object[] prmcursor0;
      // Parameter order must match the arguments given to pr_default.execute(0, ...): company,
      // excluded FECabId, series, number, start date, end date.
      prmcursor0 = new Object[] {
      new ParDef("AV18empresaId",GXType.Int64,10,0) ,
      new ParDef("AV8FECabId",GXType.Int64,10,0) ,
      new ParDef("AV9FEIDDocSerie",GXType.VarChar,7,0) ,
      new ParDef("AV10FEIDDocNro",GXType.Int32,7,0) ,
      new ParDef("AV11FEFEchaAltaIni",GXType.Date,8,0) ,
      new ParDef("AV12FEFEchaAltaFin",GXType.Date,8,0)
      };
      Object[] prmcursor1;
      // Order must match pr_default.execute(1, ...); the two Nullable parameters each take their
      // null flag first, then the value.
      prmcursor1 = new Object[] {
      new ParDef("FECabSuperaTope",GXType.Int16,1,0){Nullable=true} ,
      new ParDef("FECabEstadoFactura",GXType.VarChar,2,0){Nullable=true} ,
      new ParDef("EmpresaId",GXType.Int64,10,0) ,
      new ParDef("FEFechaAlta",GXType.Date,8,0) ,
      new ParDef("FECabId",GXType.Int64,10,0)
      };
      // UPDLOCK takes update locks on the rows it reads until the commit. Both date bounds are
      // inclusive, the passed FECabId is left out, and ORDER BY FECabId fixes the processing
      // order.
      cmdBufferDatastore = "SELECT FEFechaAlta, FEIDDocNro, FEIDDocSerie, FECabId, EmpresaId, FEIDDocTipoCFE, FETOTMntNetoIVAOtra, FETOTMntNetoIVATasaBasica, FETOTMntNetoIvaTasaMin, FETOTMntIVaenSusp, FETOTMntImpuestoPerc, FETOTMntExpoyAsim, FETOTMntNoGrv, FETOTTpoCambio, FETOTTpoMoneda, FEIDDocFchEmis, FECabSuperaTope, FECabEstadoFactura, FECabFechaResumen FROM dbo.FEFactura WITH (UPDLOCK) WHERE (EmpresaId = @AV18empresaId and FECabId <> @AV8FECabId and FEIDDocSerie = @AV9FEIDDocSerie and FEIDDocNro = @AV10FEIDDocNro and FEFechaAlta >= @AV11FEFEchaAltaIni) AND (FEFechaAlta <= @AV12FEFEchaAltaFin) ORDER BY FECabId";
      def= new CursorDef[] {
          new CursorDef("P008Q2", cmdBufferDatastore,true, GxErrorMask.GX_NOMASK, false, this,prmcursor0,0,GxCacheFrequency.OFF ,false,false )
         ,new CursorDef("P008Q3", "UPDATE dbo.FEFactura SET FECabSuperaTope=@FECabSuperaTope, FECabEstadoFactura=@FECabEstadoFactura WHERE EmpresaId = @EmpresaId and FEFechaAlta = @FEFechaAlta and FECabId = @FECabId", GxErrorMask.GX_NOMASK,prmcursor1)
      };
   }

   /// <summary>
   /// Copies one fetched row into the buffers. Column positions are 1-based in SELECT order, and
   /// each nullable column is followed by its wasNull flag in the next buffer slot; FEFechaAlta,
   /// FECabId and EmpresaId have no flag.
   /// </summary>
   public void getResults( int cursor ,
                           IFieldGetter rslt ,
                           Object[] buf )
   {
      switch ( cursor )
      {
            // FECabEstadoFactura is read as a fixed two-character string, the same width as its
            // UPDATE parameter.
            case 0 :
               ((DateTime[]) buf[0])[0] = rslt.getGXDate(1);
               ((int[]) buf[1])[0] = rslt.getInt(2);
               ((bool[]) buf[2])[0] = rslt.wasNull(2);
               ((string[]) buf[3])[0] = rslt.getVarchar(3);
               ((bool[]) buf[4])[0] = rslt.wasNull(3);
               ((long[]) buf[5])[0] = rslt.getLong(4);
               ((long[]) buf[6])[0] = rslt.getLong(5);
               ((short[]) buf[7])[0] = rslt.getShort(6);
               ((bool[]) buf[8])[0] = rslt.wasNull(6);
               ((decimal[]) buf[9])[0] = rslt.getDecimal(7);
               ((bool[]) buf[10])[0] = rslt.wasNull(7);
               ((decimal[]) buf[11])[0] = rslt.getDecimal(8);
               ((bool[]) buf[12])[0] = rslt.wasNull(8);
               ((decimal[]) buf[13])[0] = rslt.getDecimal(9);
               ((bool[]) buf[14])[0] = rslt.wasNull(9);
               ((decimal[]) buf[15])[0] = rslt.getDecimal(10);
               ((bool[]) buf[16])[0] = rslt.wasNull(10);
               ((decimal[]) buf[17])[0] = rslt.getDecimal(11);
               ((bool[]) buf[18])[0] = rslt.wasNull(11);
               ((decimal[]) buf[19])[0] = rslt.getDecimal(12);
               ((bool[]) buf[20])[0] = rslt.wasNull(12);
               ((decimal[]) buf[21])[0] = rslt.getDecimal(13);
               ((bool[]) buf[22])[0] = rslt.wasNull(13);
               ((decimal[]) buf[23])[0] = rslt.getDecimal(14);
               ((bool[]) buf[24])[0] = rslt.wasNull(14);
               ((string[]) buf[25])[0] = rslt.getVarchar(15);
               ((bool[]) buf[26])[0] = rslt.wasNull(15);
               ((DateTime[]) buf[27])[0] = rslt.getGXDate(16);
               ((bool[]) buf[28])[0] = rslt.wasNull(16);
               ((short[]) buf[29])[0] = rslt.getShort(17);
               ((bool[]) buf[30])[0] = rslt.wasNull(17);
               ((string[]) buf[31])[0] = rslt.getString(18, 2);
               ((bool[]) buf[32])[0] = rslt.wasNull(18);
               ((DateTime[]) buf[33])[0] = rslt.getGXDate(19);
               ((bool[]) buf[34])[0] = rslt.wasNull(19);
               // Only cursor 0 produces rows; any other cursor number leaves the buffers
               // untouched.
               return;
      }
   }

}

}
