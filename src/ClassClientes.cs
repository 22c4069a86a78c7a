using System;
using System.Data;
using System.Data.OleDb;

namespace leerClientes
{
    class ClassClientes
    {
        /// <summary>
        /// Writes into ColumnaNombre of each row the name (CLINOM) of the client whose code
        /// (CLIRUT) is in ColumnaCodigo. A code with no client leaves the name empty.
        /// </summary>
        public void LlenaRs(ref DataTable Tabla, string ColumnaCodigo, string ColumnaNombre)
        {
            using (OleDbConnection Conexion = new OleDbConnection(ClassParametros.BaseDatosConexion))
            {
                Conexion.Open();
                foreach (DataRow Fila in Tabla.Rows)
                {
                    OleDbCommand Comando = new OleDbCommand("SELECT CLINOM FROM CLIENTES WHERE CLIRUT=?", Conexion);
                    Comando.Parameters.AddWithValue("?", Fila[ColumnaCodigo]);
                    Fila[ColumnaNombre] = Convert.ToString(Comando.ExecuteScalar());
                }
            }
        }
    }
}
