using System;
using System.IO;

namespace leerClientes
{
    static class ClassParametros
    {
        /// <summary>
        /// The OLE DB connection string of the program's Access database, by default a file beside
        /// the program. A caller may point it at another file.
        /// </summary>
        public static string BaseDatosConexion = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" +
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "leerClientes.accdb");
    }

    enum TipoGrabacion
    {
        INSERT,
        UPDATE,
        DELETE
    }

    enum Tablas
    {
        LIBRODIARIO
    }
}
