// Stand-in of the GeneXus .NET runtime: the context, the procedure base class and the data
// stores, written from what the procedures in src/ call. The data store runs on SQLite.
using System;
using System.Collections.Generic;
using GeneXus.Data;
using Microsoft.Data.Sqlite;

namespace GeneXus.Application
{
	public interface IGxContext
	{
		short Gx_err { get; set; }
		void SetDefaultTheme( string theme );
		IGxDataStore GetDataStore( string name );
		void CommitDataStores( string callerName );
		void CloseConnections( );
		void SetSubmitInitialConfig( IGxContext caller );
	}

	public class GxContext : IGxContext
	{
		internal readonly Dictionary<string, GxDataStore> DataStores = new Dictionary<string, GxDataStore>();
		internal string Theme;

		public short Gx_err { get; set; }

		public void SetDefaultTheme( string theme )
		{
			Theme = theme;
		}

		public IGxDataStore GetDataStore( string name )
		{
			return DataStores.TryGetValue(name, out GxDataStore ds) ? ds : null;
		}

		public void CommitDataStores( string callerName )
		{
			foreach (GxDataStore ds in DataStores.Values)
				ds.Commit();
		}

		public void CloseConnections( )
		{
			foreach (GxDataStore ds in DataStores.Values)
				ds.Close();
		}

		/// <summary>
		/// A submitted worker runs on the caller's databases.
		/// </summary>
		public void SetSubmitInitialConfig( IGxContext caller )
		{
			foreach (GxDataStore ds in DataStores.Values)
			{
				if (caller.GetDataStore(ds.Name) is GxDataStore callerDs)
					ds.ConnectionString = callerDs.ConnectionString;
			}
		}
	}
}

namespace GeneXus.Procedure
{
	using GeneXus.Application;

	public class GXProcedure
	{
		protected IGxContext context;
		protected bool IsMain;

		public virtual void initialize( )
		{
		}

		/// <summary>
		/// Ends nothing: the process and the caller's context are left as they are.
		/// </summary>
		protected void exitApplication( )
		{
		}
	}
}

namespace GeneXus.Data
{
	using GeneXus.Application;

	public interface IGxDataStore
	{
		SmartCacheProvider SmartCacheProvider { get; }
	}

	public class SmartCacheProvider
	{
		internal readonly Dictionary<string, DateTime> LastUpdate = new Dictionary<string, DateTime>();

		public void SetUpdated( string table )
		{
			LastUpdate[table] = DateTime.Now;
		}
	}

	/// <summary>
	/// One connection and one transaction, begun at first use and ended by Commit or Close.
	/// </summary>
	public class GxDataStore : IGxDataStore
	{
		internal readonly string Name;
		internal string ConnectionString;
		internal readonly string ConnectionVariable;
		SqliteConnection connection;
		SqliteTransaction transaction;

		internal GxDataStore( string name, string connectionVariable )
		{
			Name = name;
			ConnectionVariable = connectionVariable;
			ConnectionString = Environment.GetEnvironmentVariable(connectionVariable);
		}

		public SmartCacheProvider SmartCacheProvider { get; } = new SmartCacheProvider();

		internal SqliteCommand CreateCommand( )
		{
			if (connection == null)
			{
				if (String.IsNullOrEmpty(ConnectionString))
					throw new InvalidOperationException("Data store '" + Name + "' has no connection string: set the environment variable " + ConnectionVariable + " (for example \"Data Source=fe.db\").");
				connection = new SqliteConnection(ConnectionString);
				connection.Open();
			}
			if (transaction == null)
				transaction = connection.BeginTransaction();
			SqliteCommand cmd = connection.CreateCommand();
			cmd.Transaction = transaction;
			return cmd;
		}

		internal void Commit( )
		{
			transaction?.Commit();
			transaction?.Dispose();
			transaction = null;
		}

		internal void Close( )
		{
			transaction?.Rollback();
			transaction?.Dispose();
			transaction = null;
			connection?.Dispose();
			connection = null;
		}
	}

	public static class DataStoreUtil
	{
		public static void LoadDataStores( IGxContext context )
		{
			((GxContext)context).DataStores["Default"] = new GxDataStore("Default", "GX_CONNECTION_DEFAULT");
		}
	}
}
