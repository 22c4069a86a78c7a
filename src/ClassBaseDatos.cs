using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Reflection;

namespace leerClientes
{
    class ClassBaseDatos
    {
        /// <summary>
        /// Creates Tabla from the schema that ships with the library (Esquema.sql) when the
        /// database does not hold it. An existing table is left as it is.
        /// </summary>
        public void ValidaBd(string Tabla)
        {
            using (OleDbConnection Conexion = new OleDbConnection(ClassParametros.BaseDatosConexion))
            {
                Conexion.Open();
                if (Conexion.GetSchema("Tables").Select("TABLE_NAME='" + Tabla.Replace("'", "''") + "'").Length > 0) { return; }

                string Esquema = new StreamReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("leerClientes.Esquema.sql")).ReadToEnd();
                foreach (string Sentencia in Esquema.Split(';'))
                {
                    if (Sentencia.Trim().StartsWith("CREATE TABLE " + Tabla + " ", StringComparison.OrdinalIgnoreCase))
                    {
                        new OleDbCommand(Sentencia, Conexion).ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Runs a COUNT query; true when it counts more than 0.
        /// </summary>
        public Boolean ExisteRegistro(string Sql)
        {
            using (OleDbConnection Conexion = new OleDbConnection(ClassParametros.BaseDatosConexion))
            {
                Conexion.Open();
                return Convert.ToInt32(new OleDbCommand(Sql, Conexion).ExecuteScalar()) > 0;
            }
        }

        /// <summary>
        /// Runs the statement built by SqlGraba; true when it wrote a row.
        /// </summary>
        public Boolean Graba(string Sql)
        {
            using (OleDbConnection Conexion = new OleDbConnection(ClassParametros.BaseDatosConexion))
            {
                Conexion.Open();
                return new OleDbCommand(Sql, Conexion).ExecuteNonQuery() > 0;
            }
        }

        /// <summary>
        /// Deletes the rows of Tabla that Were selects; false when there was none.
        /// </summary>
        public Boolean EliminaRegistro(string Tabla, string Were)
        {
            return Graba("DELETE FROM " + Tabla + Were);
        }

        public DataTable TablaConFiltro(string Tabla, string Sql)
        {
            DataTable DTdbase = new DataTable(Tabla);
            new OleDbDataAdapter(Sql, ClassParametros.BaseDatosConexion).Fill(DTdbase);
            return DTdbase;
        }
    }
}
