// Stand-in for the Access OLE DB provider (System.Data.OleDb), which does not exist off Windows.
// Only the members that leerClientes calls, each handed on to Mono.Data.Sqlite: the file named by
// "Data Source" in the OLE DB connection string is opened as a SQLite database. Access date
// literals (#2026-01-31#) are written as SQLite text ('2026-01-31'); nothing else is translated.
// Compiled into the library on non-Windows builds only.
using System;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    class OleDbConnection : IDisposable
    {
        internal SqliteConnection Conexion;

        public OleDbConnection(string CadenaConexion)
        {
            DbConnectionStringBuilder Partes = new DbConnectionStringBuilder { ConnectionString = CadenaConexion };
            Conexion = new SqliteConnection("Data Source=" + Partes["Data Source"]);
        }

        public void Open() { Conexion.Open(); }
        public void Dispose() { Conexion.Dispose(); }
        public DataTable GetSchema(string Coleccion) { return Conexion.GetSchema(Coleccion); }
    }

    class OleDbParameterCollection
    {
        internal SqliteCommand Comando;

        // OleDb binds by position: the name only marks a "?" placeholder, so it is not passed on.
        public void AddWithValue(string Nombre, object Valor)
        {
            Comando.Parameters.Add(new SqliteParameter { Value = Valor });
        }
    }

    class OleDbCommand
    {
        internal SqliteCommand Comando;

        public OleDbCommand(string Sql, OleDbConnection Conexion)
        {
            Comando = new SqliteCommand(Regex.Replace(Sql, @"#(\d{4}-\d{2}-\d{2})#", "'$1'"), Conexion.Conexion);
            Parameters = new OleDbParameterCollection { Comando = Comando };
        }

        public OleDbParameterCollection Parameters { get; private set; }
        public int ExecuteNonQuery() { return Comando.ExecuteNonQuery(); }
        public object ExecuteScalar() { return Comando.ExecuteScalar(); }
    }

    class OleDbDataAdapter
    {
        public OleDbDataAdapter(string Sql, string CadenaConexion)
        {
            SelectCommand = new OleDbCommand(Sql, new OleDbConnection(CadenaConexion));
        }

        public OleDbCommand SelectCommand { get; private set; }

        // A closed connection is opened for the read and closed again, as the OleDb adapter does.
        public int Fill(DataTable Tabla) { return new SqliteDataAdapter(SelectCommand.Comando).Fill(Tabla); }
    }
}
