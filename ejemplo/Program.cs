/*
 * Seeds an Access database and prints what the library reads back from it. The connection string
 * is set first, then ValidaBd creates any missing tables, and only then are rows written. Client 7
 * and its contacts are inserted as raw SQL built by SqlGraba; the other rows are saved through
 * their own classes. The contacts are bound to a grid so its formatting can be applied, and each
 * result table is printed by Muestra.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using leerClientes;

namespace Ejemplo
{
    static class Program
    {
        static void Main(string[] args)
        {
            // Every database call reads this static connection string, so it must be set before
            // the first one. A relative path such as the default ejemplo.accdb is resolved against
            // the current directory, not the program's folder.
            ClassParametros.BaseDatosConexion = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" +
                Path.GetFullPath(args.Length > 0 ? args[0] : "ejemplo.accdb");
            ClassBaseDatos Cba = new ClassBaseDatos();
            // ValidaBd only creates a table that is missing, so rerunning the program keeps the
            // rows already stored.
            foreach (string Tabla in new[] { "CLIENTES", "CONTACTOS", "ContacParc", "CuentasPago", Tablas.LIBRODIARIO.ToString() })
            {
                Cba.ValidaBd(Tabla);
            }

            // Clients and their contacts belong to the host database: the library only reads them.
            Subruti Su = new Subruti();
            // SqlGraba picks the statement kind by comparing with these enum names, so the name
            // "INSERT" is passed, not the enum value.
            string Ins = TipoGrabacion.INSERT.ToString();
            // The "n" field is parsed and written as an invariant number and the "c" field is
            // quoted. This gives INSERT INTO CLIENTES (CLIRUT,CLINOM) VALUES (7,'Agricola Los
            // Robles'). Were and Opcion are not used for an INSERT.
            Cba.Graba(Su.SqlGraba("CLIENTES", new string[,] { { "CLIRUT", "7", "n" }, { "CLINOM", "Agricola Los Robles", "c" } }, Ins, "", false));
            Cba.Graba(Su.SqlGraba("CONTACTOS", new string[,] { { "CONTRUT", "7", "n" }, { "CONTRAS", "Ana Perez", "c" }, { "CONTFONO1", "221234567", "c" } }, Ins, "", false));
            Cba.Graba(Su.SqlGraba("CONTACTOS", new string[,] { { "CONTRUT", "7", "n" }, { "CONTRAS", "Luis Soto", "c" }, { "CONTCARGO", "Contador", "c" } }, Ins, "", false));

            new ClassCuentasPago { CueCodigo_ = "BCO1", CueDescripcion_ = "Banco, cuenta corriente", CueRut_ = 7, CueDiaVenc_ = 10 }.Graba();
            foreach (string Nombre in new[] { "Juan", "Maria" })
            {
                ClassContactosParc Con = new ClassContactosParc { ConParcela_ = "P12", ConNombres_ = Nombre };
                // NuevoContacto runs inside the loop after the previous contact was saved, so the
                // second call sees the first code already taken.
                Con.ConCod_ = Con.NuevoContacto();
                Con.Graba();
            }

            // Invoice 101 of 150000 with 100000 paid, and invoice 102 of 80000.
            new CtasCtes { CODEANA_ = 7, CODETIP_ = 1, CODEDOC_ = 33, CODENUE_ = 101, CODEFEC_ = new DateTime(2026, 11, 2), CODEDEB_ = 150000 }.Graba();
            // This entry has the same client (7) and document number (101) as the invoice above it
            // and a credit of 100000.
            new CtasCtes { CODEANA_ = 7, CODETIP_ = 2, CODEDOC_ = 1, CODENUE_ = 101, CODEFEC_ = new DateTime(2026, 11, 20), CODEHAB_ = 100000 }.Graba();
            new CtasCtes { CODEANA_ = 7, CODETIP_ = 1, CODEDOC_ = 33, CODENUE_ = 102, CODEFEC_ = new DateTime(2026, 12, 1), CODEDEB_ = 80000 }.Graba();

            ClassContactos Contactos = new ClassContactos();
            // Without a BindingContext the unshown grid does not build its columns from
            // DataSource, and the column lookups in FormateaGridContactos would find nothing.
            DataGridView Grid = new DataGridView { BindingContext = new BindingContext() };
            Grid.DataSource = Contactos.ContactosRut("7");
            Contactos.FormateaGridContactos(ref Grid);
            // Prints the header texts, which now show the values set by the formatting, not the
            // raw column names.
            Console.WriteLine("Contactos: " + String.Join(" | ", Grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText)));
            // DataSource still holds the DataTable returned by ContactosRut, so it can be cast
            // back and printed.
            Muestra((DataTable)Grid.DataSource);
            Console.WriteLine("Contactos de la parcela P12:");
            Muestra(new ClassContactosParc { ConParcela_ = "P12" }.RecuperaParc());
            Console.WriteLine("Cuentas de pago:");
            Muestra(new ClassCuentasPago().RecuperaTabla());
            Console.WriteLine("Documentos pendientes:");
            Muestra(new CtasCtes().DtDocPend(7));
            Console.WriteLine("Cartola:");
            // The tests expect false to give every movement with running balances, and true to
            // keep only documents that still have a balance.
            Muestra(new CtasCtes().DtDocPend("7", false));
            Console.WriteLine("Cartola, solo documentos con saldo:");
            Muestra(new CtasCtes().DtDocPend("7", true));
        }

        /// <summary>
        /// Prints the column names and then one line per row, with the values joined by " | ".
        /// DBNull values print as empty text.
        /// </summary>
        static void Muestra(DataTable Dt)
        {
            Console.WriteLine("  " + String.Join(" | ", Dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
            foreach (DataRow Fila in Dt.Rows) { Console.WriteLine("  " + String.Join(" | ", Fila.ItemArray)); }
        }
    }
}
