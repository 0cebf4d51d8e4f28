/*
 * Sets FEResumenPendiente to 1 on the FEResumen rows of one company and date with a single UPDATE,
 * then marks FEResumen as updated in the data store's smart cache. execute stores the arguments
 * and builds the provider in initialize. executePrivate then runs cursor 0 and closes it. The
 * helper class holds the statement and its parameter definitions. With no matching row the update
 * changes nothing and reports no error.
 */
using System;
using GeneXus.Application;
using GeneXus.Procedure;
using GeneXus.Data;
using GeneXus.Data.NTier;

namespace GeneXus.Programs {
   /// <summary>
   /// Marks a company's daily summary of a date as pending. With no such summary there is nothing
   /// to mark. Nothing is committed here: the caller commits.
   /// </summary>
   public class marcarresumencomopendiente : GXProcedure
   {
      public marcarresumencomopendiente( IGxContext context )
      {
         this.context = context;
         IsMain = false;
         dsDefault = context.GetDataStore("Default");
      }

      public void execute( long aP0_EmpresaId ,
                           DateTime aP1_FEResumenFecha )
      {
         this.AV8EmpresaId = aP0_EmpresaId;
         this.AV9FEResumenFecha = aP1_FEResumenFecha;
         initialize();
         executePrivate();
      }

      private void executePrivate( )
      {
         // The values array below must follow the ParDef order: flag, company, then date. Putting
         // the flag first is what makes it bind to @FEResumenPendiente.
         A243FEResumenPendiente = 1;
         /* Using cursor P008S2 */
         pr_default.execute(0, new Object[] {A243FEResumenPendiente, AV8EmpresaId, AV9FEResumenFecha});
         pr_default.close(0);
         dsDefault.SmartCacheProvider.SetUpdated("FEResumen") ;
         cleanup();
      }

      public void cleanup( )
      {
         exitApplication();
      }

      public override void initialize( )
      {
         // The buffer set for cursor 0 is empty because an UPDATE returns no columns.
         pr_default = new DataStoreProvider(context, new marcarresumencomopendiente__default(),
            new Object[][] {
                new Object[] {
               }
            }
         );
         context.Gx_err = 0;
      }

      private short A243FEResumenPendiente ;
      private long AV8EmpresaId ;
      private DateTime AV9FEResumenFecha ;
      private IGxDataStore dsDefault ;
      private IDataStoreProvider pr_default ;
   }

   public class marcarresumencomopendiente__default : DataStoreHelperBase, IDataStoreHelper
   {
      public ICursor[] getCursors( )
      {
         cursorDefinitions();
         return new Cursor[] {
          new UpdateCursor(def[0])
       };
   }

   private static CursorDef[] def;
   private void cursorDefinitions( )
   {
      // def is static, so the definitions are built by the first helper instance and shared by
      // every later one.
      if ( def != null )
         return;
      Object[] prmcursor0;
      prmcursor0 = new Object[] {
      new ParDef("FEResumenPendiente",GXType.Int16,4,0) ,
      new ParDef("EmpresaId",GXType.Int64,10,0) ,
      new ParDef("FEResumenFecha",GXType.Date,8,0)
      };
      def= new CursorDef[] {
          new CursorDef("P008S2", "UPDATE dbo.FEResumen SET FEResumenPendiente=@FEResumenPendiente WHERE EmpresaId = @EmpresaId and FEResumenFecha = @FEResumenFecha", GxErrorMask.GX_NOMASK,prmcursor0)
      };
   }

   /// <summary>
   /// Empty because the only cursor is an update, which fills no buffer.
   /// </summary>
   public void getResults( int cursor ,
                           IFieldGetter rslt ,
                           Object[] buf )
   {
   }

}

}
