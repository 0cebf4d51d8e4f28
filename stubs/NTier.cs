// Stand-in of the GeneXus .NET runtime: the data store provider, its cursors and their
// definitions, written from what the procedures in src/ call. It runs the procedures' SQL Server
// text on SQLite through Microsoft.Data.Sqlite.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using GeneXus.Application;
using GeneXus.Data;
using Microsoft.Data.Sqlite;

namespace GeneXus.Data.NTier
{
	public static class GxErrorMask
	{
		public const int GX_NOMASK = 1;
		public const int GX_MASKLOOPLOCK = 2;
	}

	public static class GxCacheFrequency
	{
		public const int OFF = 0;
	}

	public enum GXType
	{
		Int16,
		Int32,
		Int64,
		VarChar,
		Date
	}

	public class ParDef
	{
		internal readonly string Name;

		/// <summary>
		/// Only the name is kept. The type, length and decimals are ignored, so every parameter is
		/// bound untyped. The GeneXus runtime uses them to type the database parameter.
		/// </summary>
		public ParDef( string name, GXType type, int length, int decimals )
		{
			Name = name;
		}

		public bool Nullable { get; set; }
	}

	public class CursorDef
	{
		internal readonly string Stmt;
		internal readonly Object[] Parms;

		public CursorDef( string name, string stmt, bool hasNestedCursor, int errMask, bool hasNoDuplicateKeys, IDataStoreHelper parent, Object[] parms, int fetchSize, int cacheFrequency, bool isForUpdate, bool hasOrderBy )
			: this(name, stmt, errMask, parms)
		{
		}

		public CursorDef( string name, string stmt, int errMask, Object[] parms )
		{
			Stmt = stmt;
			Parms = parms;
		}
	}

	public interface IFieldGetter
	{
		DateTime getGXDate( int column );
		int getInt( int column );
		long getLong( int column );
		short getShort( int column );
		decimal getDecimal( int column );
		string getVarchar( int column );
		string getString( int column, int length );
		bool wasNull( int column );
	}

	public interface IFieldSetter
	{
		void SetParameter( int position, long value );
		void SetParameter( int position, int value );
		void SetParameter( int position, short value );
		void SetParameter( int position, string value );
		void SetParameter( int position, DateTime value );
		void setNull( int position, SqlDbType type );
	}

	public interface IDataStoreHelper
	{
		ICursor[] getCursors( );
		Object[] getDynamicStatement( int cursor, IGxContext context, Object[] dynConstraints );
		void getResults( int cursor, IFieldGetter rslt, Object[] buf );
		void setParameters( int cursor, IFieldSetter stmt, Object[] parms );
	}

	public class DataStoreHelperBase
	{
		public virtual Object[] getDynamicStatement( int cursor, IGxContext context, Object[] dynConstraints )
		{
			return null;
		}

		/// <summary>
		/// Binds the values in ParDef order; a Nullable ParDef takes its null indicator, then its value.
		/// </summary>
		public void setParameters( int cursor, IFieldSetter stmt, Object[] parms )
		{
			GxCommand cmd = (GxCommand)stmt;
			int i = 0;
			for (int position = 1; position <= cmd.Definitions.Count; position++)
			{
				bool isNull = ((ParDef)cmd.Definitions[position - 1]).Nullable && (bool)parms[i++];
				cmd.Bind(position, isNull ? null : parms[i]);
				i++;
			}
		}
	}

	/// <summary>
	/// A statement with its parameters: position n is the n-th parameter definition not skipped.
	/// </summary>
	public class GxCommand : IFieldSetter, IFieldGetter
	{
		internal readonly SqliteCommand Command;
		internal readonly List<Object> Definitions = new List<Object>();
		internal SqliteDataReader Reader;

		internal GxCommand( SqliteCommand command, Object[] parms, short[] skip )
		{
			Command = command;
			for (int i = 0; i < parms.Length; i++)
			{
				if (skip != null && skip[i] == 1)
					continue;
				string name = parms[i] is ParDef pd ? pd.Name : (string)((Object[])parms[i])[0];
				Definitions.Add(parms[i]);
				Command.Parameters.Add(new SqliteParameter(name.StartsWith("@") ? name : "@" + name, DBNull.Value));
			}
		}

		internal void Bind( int position, Object value )
		{
			if (value is DateTime d)
				value = d.ToString(d.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
			Command.Parameters[position - 1].Value = value ?? DBNull.Value;
		}

		public void SetParameter( int position, long value ) => Bind(position, value);
		public void SetParameter( int position, int value ) => Bind(position, value);
		public void SetParameter( int position, short value ) => Bind(position, value);
		public void SetParameter( int position, string value ) => Bind(position, value);
		public void SetParameter( int position, DateTime value ) => Bind(position, value);
		public void setNull( int position, SqlDbType type ) => Bind(position, null);

		public bool wasNull( int column ) => Reader.IsDBNull(column - 1);
		public DateTime getGXDate( int column ) => wasNull(column) ? DateTime.MinValue : Reader.GetDateTime(column - 1).Date;
		public int getInt( int column ) => wasNull(column) ? 0 : Reader.GetInt32(column - 1);
		public long getLong( int column ) => wasNull(column) ? 0 : Reader.GetInt64(column - 1);
		public short getShort( int column ) => wasNull(column) ? (short)0 : Reader.GetInt16(column - 1);
		public decimal getDecimal( int column ) => wasNull(column) ? 0 : Reader.GetDecimal(column - 1);
		public string getVarchar( int column ) => wasNull(column) ? "" : Reader.GetString(column - 1);
		public string getString( int column, int length ) => getVarchar(column).PadRight(length);
	}

	public interface ICursor
	{
	}

	public abstract class Cursor : ICursor
	{
		internal readonly CursorDef Def;
		internal GxCommand Cmd;
		internal int Status = 101;

		protected Cursor( CursorDef def )
		{
			Def = def;
		}

		internal abstract void Run( IDataStoreHelper helper, int cursor, Object[] buf );

		internal virtual void Fetch( IDataStoreHelper helper, int cursor, Object[] buf )
		{
		}

		internal void Close( )
		{
			Cmd?.Reader?.Dispose();
			Cmd?.Command.Dispose();
			Cmd = null;
			Status = 101;
		}
	}

	public class ForEachCursor : Cursor
	{
		public ForEachCursor( CursorDef def ) : base(def)
		{
		}

		internal override void Run( IDataStoreHelper helper, int cursor, Object[] buf )
		{
			Cmd.Reader = Cmd.Command.ExecuteReader();
			Fetch(helper, cursor, buf);
		}

		internal override void Fetch( IDataStoreHelper helper, int cursor, Object[] buf )
		{
			Status = Cmd.Reader.Read() ? 0 : 101;
			if (Status == 0)
				helper.getResults(cursor, Cmd, buf);
		}
	}

	public class UpdateCursor : Cursor
	{
		public UpdateCursor( CursorDef def ) : base(def)
		{
		}

		internal override void Run( IDataStoreHelper helper, int cursor, Object[] buf )
		{
			Cmd.Command.ExecuteNonQuery();
			Status = 0;
		}
	}

	public interface IDataStoreProvider
	{
		void dynParam( int cursor, Object[] dynConstraints );
		void execute( int cursor, Object[] parms );
		short getStatus( int cursor );
		void readNext( int cursor );
		void close( int cursor );
	}

	/// <summary>
	/// Runs a helper's cursors on the context's "Default" data store, sharing its connection and
	/// transaction with every other provider of that context.
	/// </summary>
	public class DataStoreProvider : IDataStoreProvider
	{
		readonly IGxContext context;
		readonly IDataStoreHelper helper;
		readonly Object[][] buffers;
		readonly ICursor[] cursors;
		readonly Dictionary<int, Object[]> dynConstraints = new Dictionary<int, Object[]>();

		public DataStoreProvider( IGxContext context, IDataStoreHelper helper, Object[][] buffers )
		{
			this.context = context;
			this.helper = helper;
			this.buffers = buffers;
			cursors = helper.getCursors();
		}

		public void dynParam( int cursor, Object[] dynConstraints )
		{
			this.dynConstraints[cursor] = (Object[])dynConstraints[0];
		}

		public void execute( int cursor, Object[] parms )
		{
			Cursor c = (Cursor)cursors[cursor];
			c.Close();
			string stmt = c.Def.Stmt;
			short[] skip = null;
			if (dynConstraints.TryGetValue(cursor, out Object[] values) && helper.getDynamicStatement(cursor, context, values) is Object[] dynamic)
			{
				stmt = (string)dynamic[0];
				skip = (short[])dynamic[1];
				Object[] withSkip = new Object[skip.Length + parms.Length];
				for (int i = 0; i < skip.Length; i++)
					withSkip[i] = skip[i];
				parms.CopyTo(withSkip, skip.Length);
				parms = withSkip;
			}
			SqliteCommand command = ((GxDataStore)context.GetDataStore("Default")).CreateCommand();
			// SQLite's write lock, taken by the transaction, stands in for the table hint.
			command.CommandText = stmt.Replace(" WITH (UPDLOCK)", "").Replace("dbo.", "");
			c.Cmd = new GxCommand(command, c.Def.Parms, skip);
			helper.setParameters(cursor, c.Cmd, parms);
			c.Run(helper, cursor, buffers[cursor]);
		}

		public short getStatus( int cursor )
		{
			return (short)((Cursor)cursors[cursor]).Status;
		}

		public void readNext( int cursor )
		{
			((Cursor)cursors[cursor]).Fetch(helper, cursor, buffers[cursor]);
		}

		public void close( int cursor )
		{
			((Cursor)cursors[cursor]).Close();
		}
	}
}
