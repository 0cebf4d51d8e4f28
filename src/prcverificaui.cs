/*
 * Decides whether a total exceeds the UI limit in force on a date. One query fetches the TopeUI
 * row with the latest date on or before that date. The flag is true only when the total is greater
 * than TopeUICantidadUI times TopeUIValorUI. execute stores the inputs, builds the provider in
 * initialize, runs the query and copies the flag out. The helper's getResults writes the row into
 * the two one-element arrays that executePrivate then reads.
 */
using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Data;
using GeneXus.Data.NTier;

namespace GeneXus.Programs {
   /// <summary>
   /// Tells whether a local-currency total exceeds the UI limit in force on a date: the TopeUI row
   /// with the latest TopeUIFecha on or before it. With no row in force the limit is not exceeded.
   /// </summary>
   public class prcverificaui : GXProcedure
   {
      public prcverificaui( IGxContext context )
      {
         this.context = context;
         IsMain = false;
      }

      public void execute( DateTime aP0_Fecha ,
                           decimal aP1_total ,
                           out bool aP2_supera )
      {
         this.AV8Fecha = aP0_Fecha;
         this.AV9total = aP1_total;
         // Preset to false so that a date earlier than every TopeUI row returns false.
         this.AV10supera = false ;
         initialize();
         executePrivate();
         aP2_supera=this.AV10supera;
      }

      private void executePrivate( )
      {
         /* Using cursor P008R2 */
         pr_default.execute(0, new Object[] {AV8Fecha});
         // Status 101 means no row was read. If several rows share the latest date, only the first
         // one read is used.
         if ( (pr_default.getStatus(0) != 101) )
         {
            // For example, 1000 UI valued at 6.5 give a limit of 6500. A total of exactly 6500
            // gives false, and 6500.01 gives true.
            A241TopeUIValorUI = P008R2_A241TopeUIValorUI[0];
            A242TopeUICantidadUI = P008R2_A242TopeUICantidadUI[0];
            // The limit in pesos is the number of UI times the value of one UI.
            AV10supera = ( AV9total > A242TopeUICantidadUI * A241TopeUIValorUI );
         }
         pr_default.close(0);
         cleanup();
      }

      public void cleanup( )
      {
         exitApplication();
      }

      public override void initialize( )
      {
         // One-element arrays handed to the provider as buffer 0. getResults writes the current
         // row's two columns into them.
         P008R2_A241TopeUIValorUI = new decimal[1] ;
         P008R2_A242TopeUICantidadUI = new decimal[1] ;
         pr_default = new DataStoreProvider(context, new prcverificaui__default(),
            new Object[][] {
                new Object[] {
               P008R2_A241TopeUIValorUI, P008R2_A242TopeUICantidadUI
               }
            }
         );
         context.Gx_err = 0;
      }

      private decimal AV9total ;
      private decimal A241TopeUIValorUI ;
      private decimal A242TopeUICantidadUI ;
      private DateTime AV8Fecha ;
      private bool AV10supera ;
      private IDataStoreProvider pr_default ;
      private decimal[] P008R2_A241TopeUIValorUI ;
      private decimal[] P008R2_A242TopeUICantidadUI ;
   }

   public class prcverificaui__default : DataStoreHelperBase, IDataStoreHelper
   {
      public ICursor[] getCursors( )
      {
         cursorDefinitions();
         return new Cursor[] {
          new ForEachCursor(def[0])
       };
   }

   private static CursorDef[] def;
   private void cursorDefinitions( )
   {
      // Built only once, since def is shared by all instances.
      if ( def != null )
         return;
      Object[] prmcursor0;
      prmcursor0 = new Object[] {
      new ParDef("AV8Fecha",GXType.Date,8,0)
      };
      // The subquery finds the latest TopeUIFecha not after the date. The outer query returns
      // every row with that date, or no row when none is that early.
      def= new CursorDef[] {
          new CursorDef("P008R2", "SELECT TopeUIValorUI, TopeUICantidadUI FROM dbo.TopeUI WHERE TopeUIFecha = (SELECT MAX(TopeUIFecha) FROM dbo.TopeUI WHERE TopeUIFecha <= @AV8Fecha)",false, GxErrorMask.GX_NOMASK, false, this,prmcursor0,1,GxCacheFrequency.OFF ,false,true )
      };
   }

   public void getResults( int cursor ,
                           IFieldGetter rslt ,
                           Object[] buf )
   {
      // rslt columns are 1-based and follow the SELECT list: 1 is TopeUIValorUI and 2 is
      // TopeUICantidadUI. Each lands at index 0 of its array.
      switch ( cursor )
      {
            case 0 :
               ((decimal[]) buf[0])[0] = rslt.getDecimal(1);
               ((decimal[]) buf[1])[0] = rslt.getDecimal(2);
               return;
      }
   }

}

}
