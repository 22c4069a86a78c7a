/*
 * Reads and writes contact records and payment-account records in an OleDb database, and adds one
 * string helper. ContactosRut runs a parameterized query for one client's contacts, and
 * FormateaGridContactos sets up a grid for those columns. ClassContactosParc and ClassCuentasPago
 * each hold one table row in private fields and expose them through properties. Their constructors
 * call ValidaBd on the table name. ISqlStr turns the fields into name, value and type triples for
 * SqlGraba. Graba calls ExisteRegistro first so that the shared InsUpd and Were fields decide
 * between update and insert. Recupera loads the row for the current key and copies it back into
 * the fields.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Data.OleDb;
using System.Data;


namespace leerClientes
{
    class ClassContactos
    {
        private int Rut;
        private string Contacto;
        private string Fono1;
        private string Fono2;
        private string Fono3;
        private string Celular1;
        private string Celular2;
        private string Mail1;
        private string Mail2;
        private string Mail3;
        private string Cargo;
        private string Observ;

        DataTable Contactos;

        /// <summary>
        /// Returns a new DataTable holding the contacts whose CONTRUT equals RutCliente. Column
        /// order matches the FormatoTablaCont rows in FormateaGridContactos. The Fill call opens
        /// and closes the connection itself when it starts closed.
        /// </summary>
        public DataTable ContactosRut(string RutCliente)
        {
            StringBuilder Sql = new StringBuilder("SELECT ");

            Sql.Append("CONTRAS,CONTFONO1,CONTFONO2,CONTFONO3,CONTCELU1,CONTCELU2,CONTMAIL1,CONTMAIL2,");
            Sql.Append("CONTMAIL3,CONTCARGO,CONTOBSER FROM CONTACTOS WHERE CONTRUT=?");

            OleDbDataAdapter OleDa= new OleDbDataAdapter(Sql.ToString(), ClassParametros.BaseDatosConexion);
            // OleDb binds parameters by position, so this value goes to the single ? and its name
            // does not matter. A null RutCliente is sent as DBNull, and an equality test against
            // NULL matches no row, so the result is then empty.
            OleDa.SelectCommand.Parameters.AddWithValue("?", (object)RutCliente ?? DBNull.Value);

            DataTable DTdbase = new DataTable();

            OleDa.Fill(DTdbase);
            return DTdbase;
        }

        public void FormateaGridContactos(ref DataGridView Dtg)
        {
            // There are 11 rows of three strings: a column name from the query above, the header
            // text shown to the user, and a code passed unchanged to FormateaColumDatagrid.
            string[,] FormatoTablaCont =new string[11,3] { { "CONTRAS", "Contacto", "c" }, { "CONTFONO1","Tel 1","c"}, { "CONTFONO2","Tel 2","c"},
                                                           { "CONTFONO3", "Tel 3", "c" }, { "CONTCELU1","Cel 1","c"}, { "CONTCELU2", "Cel 2", "c" } ,
                                                           {"CONTMAIL1","Correo 1","c"},{"CONTMAIL2","Correo 2","c"},
                                                           {"CONTMAIL3","Correo 3","c"},{"CONTCARGO","Cargo","c"},
                                                           {"CONTOBSER","Observaciones","c"} };

            Subruti Su = new Subruti();

            Su.FormateaColumDatagrid(FormatoTablaCont, ref Dtg);

        }

    }

    class ClassContactosParc
    {
        private string ConCod = "";
        private string ConApPat = "";
        private string ConApMat = "";
        private string ConNombres = "";
        private string ConTelefono1 = "";
        private int ConRut = 0;
        private string ConDv = "";
        private string ConCorreo1 = "";
        private string ConCorreo2 = "";
        private string ConParcela = "";
        private int ConParentezco = 0;

        /// <summary>
        /// InsUpd and Were hold the operation name and WHERE clause chosen by ExisteRegistro or
        /// Elimina. Graba reads them right after ExisteRegistro sets them.
        /// </summary>
        private string InsUpd;
        private string Were;
        private string Tabla = "ContacParc";
        private Boolean Nuevo;
        /// <summary>
        /// ContDt holds the rows for the current ConCod from the last Recupera, and ContDts holds
        /// the whole table from the last RecuperaTabla.
        /// </summary>
        private DataTable ContDt;
        private DataTable ContDts;


        public string ConCod_ { get { return ConCod; } set { ConCod = value; } }
        public string ConApPat_ { get { return ConApPat; } set { ConApPat = value; } }
        public string ConApMat_ { get { return ConApMat; } set { ConApMat = value; } }
        public string ConNombres_ { get { return ConNombres; } set { ConNombres = value; } }
        public string ConTelefono1_ { get { return ConTelefono1; } set { ConTelefono1 = value; } }
        public int ConRut_ { get { return ConRut; } set { ConRut = value; } }
        public string ConDv_ { get { return ConDv; } set { ConDv = value; } }
        public string ConCorreo1_ { get { return ConCorreo1; } set { ConCorreo1 = value; } }
        public string ConCorreo2_ { get { return ConCorreo2; } set { ConCorreo2 = value; } }
        public string ConParcela_ { get { return ConParcela; } set { ConParcela = value; } }
        public int ConParentezco_ { get { return ConParentezco; } set { ConParentezco = value; } }

        public DataTable ContDt_ { get { return ContDt; } set { ContDt = value; } }
        public DataTable ContDts_ { get { return ContDts; } set { ContDts = value; } }

        /// <summary>
        /// Every new instance calls ValidaBd for the ContacParc table before any read or write is
        /// made.
        /// </summary>
        public ClassContactosParc()
        {
            ClassBaseDatos Cba = new ClassBaseDatos();
            Cba.ValidaBd(Tabla);
        }

        /// <summary>
        /// Builds one row per column in table order: the column name, the current value as text,
        /// and the code CampoTipo gives for the field's runtime type name (System.String or
        /// System.Int32). Int fields become decimal text, so a ConRut of 12345678 gives "12345678".
        /// The string properties must not be null, or the ToString calls throw.
        /// </summary>
        private string[,] ISqlStr()
        {
            Subruti Su = new Subruti();

            string[,] TablaQ = new string[,] {         { "ConCod", ConCod.ToString(), Su.CampoTipo(ConCod.GetType().ToString()) },
                                                                  { "ConApPat", ConApPat.ToString(), Su.CampoTipo(ConApPat.GetType().ToString()) },
                                                                  { "ConApMat", ConApMat.ToString(), Su.CampoTipo(ConApMat.GetType().ToString()) },
                                                                  { "ConNombres", ConNombres.ToString(), Su.CampoTipo(ConNombres.GetType().ToString()) },
                                                                  { "ConTelefono1", ConTelefono1.ToString(), Su.CampoTipo(ConTelefono1.GetType().ToString()) },
                                                                  { "ConRut", ConRut.ToString(), Su.CampoTipo(ConRut.GetType().ToString()) },
                                                                  { "ConDv", ConDv.ToString(), Su.CampoTipo(ConDv.GetType().ToString()) },
                                                                  { "ConCorreo1", ConCorreo1.ToString(), Su.CampoTipo(ConCorreo1.GetType().ToString()) },
                                                                  { "ConCorreo2", ConCorreo2.ToString(), Su.CampoTipo(ConCorreo2.GetType().ToString()) },
                                                                  { "ConParcela", ConParcela.ToString(), Su.CampoTipo(ConParcela.GetType().ToString()) },
                                                                  { "ConParentezco", ConParentezco.ToString(), Su.CampoTipo(ConParentezco.GetType().ToString()) }};

            return TablaQ;
        }

        /// <summary>
        /// Sets InsUpd to DELETE and Were from the current ConCod. The deletion itself is done by
        /// EliminaRegistro with the table and that WHERE clause, and this returns false whenever
        /// that call returns false.
        /// </summary>
        public Boolean Elimina()
        {
            Boolean Borrado = true;

            InsUpd = TipoGrabacion.DELETE.ToString();

            ClassBaseDatos Cba = new ClassBaseDatos();
            Subruti Su = new Subruti();

            Were = DevuelveWere();

            StringBuilder Sql = new StringBuilder(Su.SqlGraba(Tabla, ISqlStr(), InsUpd, Were, false));

            if (!Cba.EliminaRegistro(Tabla, Were)) { Borrado = false; }

            return Borrado;
        }
        /// <summary>
        /// The key is ConCod alone. Single quotes are doubled so that a value such as O'Brien
        /// becomes 'O''Brien' and stays one SQL literal. The leading space lets the result be
        /// appended right after the table name.
        /// </summary>
        private string DevuelveWere()
        {
            StringBuilder Wrt = new StringBuilder();

            Wrt.Append(" WHERE  ConCod='" + ConCod.Replace("'", "''") + "'");

            return Wrt.ToString();
        }

        /// <summary>
        /// Counts rows with the current ConCod. If one exists it chooses UPDATE with the key's
        /// WHERE clause; if none exists it chooses INSERT with an empty clause. It returns the
        /// chosen operation name.
        /// </summary>
        public string ExisteRegistro()
        {
            ClassBaseDatos Dba = new ClassBaseDatos();
            if (Dba.ExisteRegistro("SELECT COUNT(ConCod) FROM " + Tabla + DevuelveWere()))
            {
                InsUpd = TipoGrabacion.UPDATE.ToString();
                Were = DevuelveWere();
            }
            else
            {
                InsUpd = TipoGrabacion.INSERT.ToString();
                Were = "";
            }

            return InsUpd;
        }
        /// <summary>
        /// ExisteRegistro must run first, because otherwise InsUpd and Were could still hold values
        /// from an earlier key or from Elimina. The result is whatever Cba.Graba reports.
        /// </summary>
        public Boolean Graba()
        {
            Subruti Su = new Subruti();
            ClassBaseDatos Cba = new ClassBaseDatos();

            ExisteRegistro();
            Boolean Grabado = Cba.Graba(Su.SqlGraba(Tabla, ISqlStr(), InsUpd, Were, false));

            return Grabado;
        }

        /// <summary>
        /// Loads the rows matching ConCod into ContDt, and Llenaclase then copies the first row
        /// into the fields. If the code is not found, all fields are cleared, ConCod included.
        /// </summary>
        public DataTable Recupera()
        {
            ClassBaseDatos Cba = new ClassBaseDatos();
            DataTable DTdbase = Cba.TablaConFiltro(Tabla, "select * from " + Tabla + DevuelveWere());
            ContDt = DTdbase;
            Llenaclase();

            return DTdbase;
        }

        /// <summary>
        /// Returns every contact with the current ConParcela. It changes neither the fields nor
        /// ContDt.
        /// </summary>
        public DataTable RecuperaParc()
        {
            ClassBaseDatos Cba = new ClassBaseDatos();
            DataTable DTdbase = Cba.TablaConFiltro(Tabla, "select * from " + Tabla + " where ConParcela='" + ConParcela.Replace("'", "''") + "'");

            return DTdbase;
        }


        /// <summary>
        /// Loads the whole table ordered by ConCod and keeps it in ContDts.
        /// </summary>
        public DataTable RecuperaTabla()
        {
            ClassBaseDatos Cba = new ClassBaseDatos();
            DataTable DTdbase = Cba.TablaConFiltro(Tabla,"select * from " + Tabla +" order by Concod");
            ContDts = DTdbase;

            return DTdbase;
        }
        /// <summary>
        /// Proposes the first free code made of the trimmed parcel plus a counter padded to three
        /// digits, starting at 1. For example, parcel "A12" with A12001 and A12002 already in use
        /// returns A12003. PadLeft only pads, so a counter of 1000 gives A121000. Only rows of the
        /// same parcel are checked, and the loop ends because that table is finite.
        /// </summary>
        public string NuevoContacto()
        {
            DataTable DT = RecuperaParc();

            Int32 num = 1;
            string Numero = "";
            DataRow[] FiltroBase;

            while (true)
            { 
                Numero = (ConParcela.Trim() + num.ToString().PadLeft(3, '0'));
                // The candidate is quoted the same way inside the DataTable.Select filter
                // expression, so a quote in the parcel text does not break the filter.
                FiltroBase = DT.Select("ConCod='" + Numero.Replace("'", "''") + "'");

                if (FiltroBase.Length == 0) { break; }

                num = num + 1;
            }
           
            return Numero;
        }

        /// <summary>
        /// Only the first row is used. ConRut and ConParentezco go through Convert.ToInt32 on text,
        /// so a DBNull or empty value, which ToString turns into "", throws FormatException here.
        /// </summary>
        void Llenaclase()
        {

            if (ContDt.Rows.Count > 0)
            {
                DataTable Dt = ContDt;
                ConCod = Dt.Rows[0]["ConCod"].ToString();
                ConApPat = Dt.Rows[0]["ConApPat"].ToString();
                ConApMat = Dt.Rows[0]["ConApMat"].ToString();
                ConNombres = Dt.Rows[0]["ConNombres"].ToString();
                ConTelefono1 = Dt.Rows[0]["ConTelefono1"].ToString();
                ConRut = Convert.ToInt32(Dt.Rows[0]["ConRut"].ToString());
                ConDv = Dt.Rows[0]["ConDv"].ToString();
                ConCorreo1 = Dt.Rows[0]["ConCorreo1"].ToString();
                ConCorreo2 = Dt.Rows[0]["ConCorreo2"].ToString();
                ConParcela = Dt.Rows[0]["ConParcela"].ToString();
                ConParentezco = Convert.ToInt32(Dt.Rows[0]["ConParentezco"].ToString());
            }
            else
            {
                ConCod = "";
                ConApPat = "";
                ConApMat = "";
                ConNombres = "";
                 ConTelefono1 = "";
                ConRut = 0;
                ConDv = "";
                ConCorreo1 = "";
                ConCorreo2 = "";
                ConParcela = "";
                ConParentezco = 0;
            }
            
        }
    }

    /// <summary>
    /// Same single-row pattern as ClassContactosParc, for the CuentasPago table keyed by CueCodigo.
    /// </summary>
    class ClassCuentasPago
    {
        private string CueCodigo = "";
        private string CueDescripcion = "";
        private int CueRut = 0;
        private string CueIdentif = "";
        private int CueDeudor = 0;
        private int CueDiaVenc = 0;
        private int CueFormaPago = 0;

        private string InsUpd;
        private string Were;
        private string Tabla = "CuentasPago";

        DataTable CueDt;
        DataTable CueDts;

        public string CueCodigo_ { get { return CueCodigo; } set { CueCodigo = value; } }
        public string CueDescripcion_ { get { return CueDescripcion; } set { CueDescripcion = value; } }
        public int CueRut_ { get { return CueRut; } set { CueRut = value; } }
        public string CueIdentif_ { get { return CueIdentif; } set { CueIdentif = value; } }
        public int CueDeudor_ { get { return CueDeudor; } set { CueDeudor = value; } }
        public int CueDiaVenc_ { get { return CueDiaVenc; } set { CueDiaVenc = value; } }
        public int CueFormaPago_ { get { return CueFormaPago; } set { CueFormaPago = value; } }

        public ClassCuentasPago()
        {
            ClassBaseDatos Cba = new ClassBaseDatos();
            Cba.ValidaBd(Tabla);
        }

        private string DevuelveWere()
        {
            // Quotes are doubled as in the contact class, and the leading space allows direct
            // appending after the table name.
            return " WHERE CueCodigo='" + CueCodigo.Replace("'", "''") + "'";
        }

        /// <summary>
        /// Sets InsUpd and Were for DELETE and removes the row through EliminaRegistro. It returns
        /// false when that call reports failure.
        /// </summary>
        public Boolean Elimina()
        {
            Boolean Borrado = true;

            Subruti Su = new Subruti();

            InsUpd = TipoGrabacion.DELETE.ToString();
            Were = DevuelveWere();

            StringBuilder Sql = new StringBuilder(Su.SqlGraba(Tabla, ISqlStr(Tabla), InsUpd, Were, true));

            ClassBaseDatos Cba = new ClassBaseDatos();

            if (!Cba.EliminaRegistro(Tabla, Were))
            { Borrado = false; }

            return Borrado;
        }

        /// <summary>
        /// Same insert-or-update choice as in ClassContactosParc, but it counts with COUNT(*).
        /// Graba depends on it running just before it.
        /// </summary>
        string ExisteRegistro()
        {
            ClassBaseDatos Dba = new ClassBaseDatos();

            if (Dba.ExisteRegistro("SELECT COUNT(*) FROM " + Tabla + DevuelveWere()))
            {
                InsUpd = TipoGrabacion.UPDATE.ToString();
                Were = DevuelveWere();
            }
            else
            {
                InsUpd = TipoGrabacion.INSERT.ToString();
                Were = "";
            }

            return InsUpd;
        }

        /// <summary>
        /// Calls ExisteRegistro first so that InsUpd and Were match the current CueCodigo before
        /// the SQL is built and run.
        /// </summary>
        public Boolean Graba()
        {
            Boolean Grabado = true;

            Subruti Su = new Subruti();

            ExisteRegistro();

            ClassBaseDatos Cba = new ClassBaseDatos();

            Grabado = Cba.Graba(Su.SqlGraba(Tabla, ISqlStr(Tabla), InsUpd, Were, true));

            return Grabado;

        }

        /// <summary>
        /// Builds seven rows, one per column, in the same name, value and type-code layout as the
        /// contact class.
        /// </summary>
        private string[,] ISqlStr(string Cual)
        {
            Subruti Su = new Subruti();

            string[,] TablaQ = new string[,] {   { "CueCodigo",CueCodigo.ToString(),Su.CampoTipo(CueCodigo.GetType().ToString()) },
                                                                 { "CueDescripcion",CueDescripcion.ToString(),Su.CampoTipo(CueDescripcion.GetType().ToString()) },
                                                                 { "CueRut",CueRut.ToString(),Su.CampoTipo(CueRut.GetType().ToString()) },
                                                                 { "CueIdentif",CueIdentif.ToString(),Su.CampoTipo(CueIdentif.GetType().ToString()) },
                                                                 { "CueDeudor",CueDeudor.ToString(),Su.CampoTipo(CueDeudor.GetType().ToString()) },
                                                                 { "CueDiaVenc",CueDiaVenc.ToString(),Su.CampoTipo(CueDiaVenc.GetType().ToString()) },
                                                                 { "CueFormaPago",CueFormaPago.ToString(),Su.CampoTipo(CueFormaPago.GetType().ToString()) } };


            return TablaQ;
        }

        /// <summary>
        /// CueDt must already be set by Recupera, otherwise Rows is read through a null reference.
        /// CueCodigo is never overwritten from the row.
        /// </summary>
        public void LlenaClase()
        {
            DataTable Dt = CueDt;

            if (CueDt.Rows.Count > 0)
            {
                CueDescripcion = Dt.Rows[0]["CueDescripcion"].ToString().Trim();
                // TryParse sets the field to 0 when the text does not parse, so an empty or DBNull
                // CueRut gives 0 instead of an exception.
                int.TryParse(Dt.Rows[0]["CueRut"].ToString(), out CueRut);
                CueIdentif = Dt.Rows[0]["CueIdentif"].ToString();
                int.TryParse(Dt.Rows[0]["CueDeudor"].ToString(), out CueDeudor);
                int.TryParse(Dt.Rows[0]["CueDiaVenc"].ToString(), out CueDiaVenc);
                int.TryParse(Dt.Rows[0]["CueFormaPago"].ToString(), out CueFormaPago);

            }
            else
            {
                // When no row was found, the fields are reset, but CueDiaVenc becomes 1 rather
                // than 0 and CueFormaPago keeps its previous value.
                CueDescripcion  = "";
                CueRut = 0;
                CueIdentif  = "";
                CueDeudor = 0;
                CueDiaVenc = 1;
            }

        }

        /// <summary>
        /// Loads the rows for the current CueCodigo into CueDt and copies the first row into the
        /// fields through LlenaClase.
        /// </summary>
        public void Recupera()
        {
            ClassBaseDatos Cba = new ClassBaseDatos();
            DataTable DTdbase = Cba.TablaConFiltro(Tabla, "SELECT * FROM " + Tabla + DevuelveWere());
            CueDt = DTdbase;
            LlenaClase();
        }

        /// <summary>
        /// Returns the whole table ordered by CueCodigo and keeps it in CueDts.
        /// </summary>
        public DataTable RecuperaTabla()
        {
            ClassBaseDatos Cba = new ClassBaseDatos();
            CueDts=Cba.TablaConFiltro(Tabla,"SELECT * FROM " + Tabla + " ORDER BY CueCodigo");
            return CueDts;
        }

    }

    static class ClassEstatica
    {
        /// <summary>
        /// Returns the last Largo characters, padding with spaces on the left when the text is
        /// shorter. For example, "12345".Rigth(3) gives "345" and "45".Rigth(4) gives "  45". A
        /// Largo of 0 gives "". A negative Largo makes Substring throw, and so does a null Texto.
        /// </summary>
        public static string Rigth(this string Texto, int Largo)
        {
            if (Texto.Length < Largo) { Texto = Texto.PadLeft(Largo, ' '); }

            return Texto.Substring(Texto.Length - Largo);
        }
    }
}
