/*
 * xUnit tests of the library against a new database file for each test. The constructor points the
 * static connection string at a fresh temporary file and creates the tables with ValidaBd. It then
 * inserts client 7, whose apostrophe tests quoting. Helpers insert contacts and ledger entries.
 * The tests cover saving, updating, reading and deleting contacts, parcel contacts and payment
 * accounts. They also cover ledger entries under a comma-decimal culture, the pending-document and
 * statement queries, and the Rigth padding helper.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using leerClientes;
using Xunit;

// BaseDatosConexion is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Pruebas
{
    readonly ClassBaseDatos Cba = new ClassBaseDatos();
    readonly Subruti Su = new Subruti();
    static readonly DateTime Fecha = new DateTime(2026, 1, 31);

    // Each test gets a new database file, set up by the library's own ValidaBd, with one client.
    public Pruebas()
    {
        // xUnit builds a new instance for each Fact, so every test gets its own empty file from
        // GetTempFileName. Leftover rows from another test cannot change its counts.
        ClassParametros.BaseDatosConexion = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + Path.GetTempFileName();
        Cba.ValidaBd("CLIENTES");
        Cba.ValidaBd("CONTACTOS");
        Cba.ValidaBd(Tablas.LIBRODIARIO.ToString());
        // The name becomes 'Ana O''Hara' in the SQL, and the statement tests later read it back
        // unchanged.
        Inserta("CLIENTES", new string[,] { { "CLIRUT", "7", "n" }, { "CLINOM", "Ana O'Hara", "c" } });
    }

    void Inserta(string Tabla, string[,] Campos)
    {
        // Graba is true only when a row was written, so a failed insert stops the test here.
        Assert.True(Cba.Graba(Su.SqlGraba(Tabla, Campos, TipoGrabacion.INSERT.ToString(), "", false)));
    }

    void Contacto(string Rut, string Nombre)
    {
        Inserta("CONTACTOS", new string[,] { { "CONTRUT", Rut, "n" }, { "CONTRAS", Nombre, "c" }, { "CONTFONO1", "555", "c" } });
    }

    /// <summary>
    /// CODELIN_ takes the day so each entry has its own line number. Every due date is 30 days
    /// after Fecha, the value the ledger test reads back.
    /// </summary>
    CtasCtes Asiento(int Documento, long Debe, long Haber, int Dia)
    {
        CtasCtes Asi = new CtasCtes { CODEANA_ = 7, CODETIP_ = 1, CODELIN_ = Dia, CODEDOC_ = 33, CODENUE_ = Documento,
                                      CODEFEC_ = Fecha.AddDays(Dia), CODEFVE_ = Fecha.AddDays(30), CODEDEB_ = Debe, CODEHAB_ = Haber };
        Assert.True(Asi.Graba());
        return Asi;
    }

    // Document 1: 150 debit, 100 paid. Document 2: 80 debit, paid in full.
    void Movimientos()
    {
        // Document 1 keeps a balance of 150 − 100 = 50 and document 2 ends at 80 − 80 = 0, so
        // client 7 owes 50 in all.
        Asiento(1, 150, 0, 1); Asiento(1, 0, 100, 2); Asiento(2, 80, 0, 3); Asiento(2, 0, 80, 4);
    }

    [Fact]
    public void ContactosRutListaLosDelCliente()
    {
        // The contact of client 8 must be left out. The names are sorted because the query's row
        // order is not checked.
        Contacto("7", "Ana"); Contacto("7", "Luis"); Contacto("8", "Otro");
        DataTable Dt = new ClassContactos().ContactosRut("7");
        Assert.Equal(new[] { "Ana", "Luis" }, Dt.Rows.Cast<DataRow>().Select(f => f["CONTRAS"].ToString()).OrderBy(n => n));
    }

    [Fact]
    public void FormateaGridContactosPoneLosEncabezados()
    {
        Contacto("7", "Ana");
        DataGridView Grid = new DataGridView { BindingContext = new BindingContext() };
        Grid.DataSource = new ClassContactos().ContactosRut("7");
        new ClassContactos().FormateaGridContactos(ref Grid);
        Assert.Equal("Contacto", Grid.Columns["CONTRAS"].HeaderText);
        Assert.Equal("Observaciones", Grid.Columns["CONTOBSER"].HeaderText);
        // CONTFONO1 is formatted as a text column, so it is left-aligned.
        Assert.Equal(DataGridViewContentAlignment.MiddleLeft, Grid.Columns["CONTFONO1"].DefaultCellStyle.Alignment);
    }

    [Fact]
    public void ContactosParcelaGrabaActualizaRecuperaYElimina()
    {
        ClassContactosParc Con = new ClassContactosParc { ConCod_ = "P1001", ConParcela_ = "P1", ConApPat_ = "D'Angelo", ConRut_ = 5 };
        // ExisteRegistro answers "INSERT" before the row exists and "UPDATE" after, while Graba is
        // called the same way both times.
        Assert.Equal("INSERT", Con.ExisteRegistro());
        Assert.True(Con.Graba());
        Con.ConNombres_ = "Juan";
        Assert.Equal("UPDATE", Con.ExisteRegistro());
        Assert.True(Con.Graba());
        // A contact in a second parcel lets the parcel query return 1 row while the whole table
        // holds 2.
        Assert.True(new ClassContactosParc { ConCod_ = "P2001", ConParcela_ = "P2" }.Graba());

        ClassContactosParc Leido = new ClassContactosParc { ConCod_ = "P1001" };
        Leido.Recupera();
        Assert.Equal("D'Angelo", Leido.ConApPat_);
        Assert.Equal("Juan", Leido.ConNombres_);
        Assert.Equal(5, Leido.ConRut_);
        Assert.Equal(1, Leido.RecuperaParc().Rows.Count);
        Assert.Equal(2, Leido.RecuperaTabla().Rows.Count);
        Assert.True(Leido.Elimina());
        // The row is already gone, so the second delete writes nothing and returns false.
        Assert.False(Leido.Elimina());
        Assert.Equal("P2001", Leido.RecuperaTabla().Rows.Cast<DataRow>().Single()["ConCod"]);
    }

    [Fact]
    public void NuevoContactoReusaElNumeroLibreDeUnaParcelaConComilla()
    {
        foreach (string Cod in new[] { "O'1001", "O'1002", "O'1003" })
        {
            Assert.True(new ClassContactosParc { ConCod_ = Cod, ConParcela_ = "O'1" }.Graba());
        }
        Assert.True(new ClassContactosParc { ConCod_ = "O'1002" }.Elimina());
        // After O'1002 is deleted, the free number is expected back rather than O'1004. Quotes in
        // both the codes and the parcel must survive the queries.
        Assert.Equal("O'1002", new ClassContactosParc { ConParcela_ = "O'1" }.NuevoContacto());
    }

    [Fact]
    public void CuentasPagoGrabaRecuperaYElimina()
    {
        ClassCuentasPago Cue = new ClassCuentasPago { CueCodigo_ = "C1", CueDescripcion_ = "Banco", CueRut_ = 7, CueDiaVenc_ = 10 };
        Assert.True(Cue.Graba());
        Cue.CueDescripcion_ = "Banco Sur";
        // Saving the same code again updates the row, so the table still holds a single account.
        Assert.True(Cue.Graba());

        ClassCuentasPago Leida = new ClassCuentasPago { CueCodigo_ = "C1" };
        Leida.Recupera();
        Assert.Equal("Banco Sur", Leida.CueDescripcion_);
        Assert.Equal(10, Leida.CueDiaVenc_);
        Assert.Equal(1, Leida.RecuperaTabla().Rows.Count);
        Assert.True(Leida.Elimina());
        Leida.Recupera();
        Assert.Equal("", Leida.CueDescripcion_);
        // With no matching row, the test expects Recupera to leave an empty description and a due
        // day of 1.
        Assert.Equal(1, Leida.CueDiaVenc_);
    }

    [Fact]
    public void LibroDiarioGrabaRecuperaYEliminaConComaDecimal()
    {
        CultureInfo Cultura = CultureInfo.CurrentCulture;
        // In es-CL the decimal separator is a comma, so the 1.5 set below reads as "1,5" in the
        // current culture. The test checks that it is stored and read back as 1.5. The finally
        // block restores the culture for the other tests.
        CultureInfo.CurrentCulture = new CultureInfo("es-CL");
        try
        {
            CtasCtes Asi = Asiento(1, 150, 0, 1);
            Asi.CODEDUF_ = 1.5;
            Asi.CODEGLO_ = "Factura";
            // Asiento has already saved this entry, so the second Graba is an update.
            Assert.Equal("UPDATE", Asi.ExisteRegistro());
            Assert.True(Asi.Graba());

            // These fields match the entry written by Asiento(1, 150, 0, 1), which Recupera needs
            // in order to find it.
            CtasCtes Leido = new CtasCtes { CODEANA_ = 7, CODETIP_ = 1, CODELIN_ = 1, CODEDOC_ = 33, CODENUE_ = 1, CODEFEC_ = Fecha.AddDays(1) };
            Leido.Recupera();
            Assert.Equal(1.5, Leido.CODEDUF_);
            Assert.Equal("Factura", Leido.CODEGLO_);
            Assert.Equal(150, Leido.CODEDEB_);
            Assert.Equal(Fecha.AddDays(30), Leido.CODEFVE_);
            Assert.Equal(1, Leido.RecuperaTabla().Rows.Count);
            Assert.True(Leido.Elimina());
            Assert.Equal(0, Leido.RecuperaTabla().Rows.Count);
        }
        finally { CultureInfo.CurrentCulture = Cultura; }
    }

    [Fact]
    public void DtDocPendDaLosDocumentosQueSeDeben()
    {
        Movimientos();
        DataTable Dt = new CtasCtes().DtDocPend(7);
        // Document 2 is fully paid, so only document 1 should be listed. The value is compared as
        // a long.
        Assert.Equal(1L, Dt.Rows.Cast<DataRow>().Single()["Doc"]);
    }

    [Fact]
    public void CartolaConTodosLosMovimientosOSoloConSaldo()
    {
        Movimientos();
        DataTable Todo = new CtasCtes().DtDocPend("7", false);
        Assert.Equal(4, Todo.Rows.Count);
        // Four movements come back in order, each with the client name joined from CLIENTES. Row 1
        // is document 1 after its payment (balance 50). Row 3 is document 2 at 0, with a client
        // total of 50.
        Assert.Equal("Ana O'Hara", Todo.Rows[0]["NOM"]);
        Assert.Equal(50L, Todo.Rows[1]["SALDO"]);
        Assert.Equal(0L, Todo.Rows[3]["SALDO"]);
        Assert.Equal(50L, Todo.Rows[3]["SALCLI"]);

        // With true, only document 1 keeps a balance, so exactly one row is expected.
        DataRow Saldo = new CtasCtes().DtDocPend("7", true).Rows.Cast<DataRow>().Single();
        Assert.Equal(1L, Saldo["CODENUE"]);
        Assert.Equal(50L, Saldo["SALDO"]);
        Assert.Equal(33L, Saldo["CODEDOC"]);
        Assert.Equal("Ana O'Hara", Saldo["NOM"]);
    }

    [Fact]
    public void RigthDaLaParteDerechaRellenada()
    {
        // Rigth pads a short string on the left with spaces to the given length and keeps the
        // rightmost characters of a longer one.
        Assert.Equal("  ab", "ab".Rigth(4));
        Assert.Equal("cd", "abcd".Rigth(2));
    }
}
