/*
 * Maps one row of the LIBRODIARIO table onto private fields, each exposed through a property of
 * the same name with a trailing underscore, and reads, saves or deletes that row by a key built
 * from those fields. DevuelveWere builds the key as WHERE text, and the existence check, save,
 * delete and single-row read all use it. CODEANA, CODETIP, CODELIN, CODEDOC, CODENUE and CODEFEC
 * must therefore be set before calling any of them. Graba runs ExisteRegistro first, which leaves
 * in InsUpd and Were whether the save is an UPDATE or an INSERT. Recupera reads matching rows into
 * CtaDt, and Llenaclase copies the first one back into the fields. The two DtDocPend overloads
 * group a client's entries by CODENUE to report documents whose debits and credits do not cancel;
 * the second also adds per-document and per-client balances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

namespace leerClientes
{
    class CtasCtes
    {
        /// <summary>
        /// Chooses the filter DevuelveWere builds: Documento adds the full document key, and any
        /// other value leaves only the CODEANA condition.
        /// </summary>
        enum Tipo
        {
            Documento,
            Cliente,
            Saldos
        };
        /// <summary>
        /// InsUpd holds the operation name (UPDATE, INSERT or DELETE) and Were the matching WHERE
        /// text. ExisteRegistro and Elimina set them, and Graba and Elimina hand them to
        /// Subruti.SqlGraba, so they hold meaningful values only after one of those calls.
        /// </summary>
        string InsUpd, Were;
        /// <summary>
        /// Each column has a private field with a zero, empty-string or 1 January 1900 default and
        /// a property with a trailing underscore that reads and writes it without checks;
        /// LimpiaDatos restores the same defaults.
        /// </summary>
        private int CODETIP = 0;
        public int CODETIP_
        { 
            get { return CODETIP; } 
            set { CODETIP = value; } }
        private int CODENUM = 0;
        public int CODENUM_
        {
            get { return CODENUM; }
            set { CODENUM = value; }
        }
        /// <summary>
        /// Dates start at 1 January 1900 rather than DateTime.MinValue. Llenaclase can still leave
        /// DateTime.MinValue here, because a failed TryParse writes that value.
        /// </summary>
        private DateTime CODEFEC = new DateTime(1900,1,1);
        public DateTime CODEFEC_
        {
            get { return CODEFEC; }
            set { CODEFEC = value; }
        }
        private int CODELIN = 0;
        public int CODELIN_
        {
            get { return CODELIN; }
            set { CODELIN = value; }
        }
        private int CODECUE = 0;
        public int CODECUE_
        {
            get { return CODECUE; }
            set { CODECUE = value; }
        }
        private int CODECEN = 0;
        public int CODECEN_
        {
            get { return CODECEN; }
            set { CODECEN = value; }
        }
        private int CODEANA = 0;
        public int CODEANA_
        {
            get { return CODEANA; }
            set { CODEANA = value; }
        }
        private int CODEDOC = 0;
        public int CODEDOC_
        {
            get { return CODEDOC; }
            set { CODEDOC = value; }
        }
        private int CODENUE = 0;
        public int CODENUE_
        {
            get { return CODENUE; }
            set { CODENUE = value; }
        }
        private DateTime CODEFEE = new DateTime(1900, 1, 1);
        public DateTime CODEFEE_
        {
            get { return CODEFEE; }
            set { CODEFEE = value; }
        }
        private DateTime CODEFVE = new DateTime(1900, 1, 1);
        public DateTime CODEFVE_
        {
            get { return CODEFVE; }
            set { CODEFVE = value; }
        }
        /// <summary>
        /// Debit and credit amounts are whole Int64 numbers, and DtDocPend subtracts them to get
        /// balances.
        /// </summary>
        private Int64 CODEDEB = 0;
        public Int64 CODEDEB_
        {
            get { return CODEDEB; }
            set { CODEDEB = value; }
        }
        private Int64 CODEHAB = 0;
        public Int64 CODEHAB_
        {
            get { return CODEHAB; }
            set { CODEHAB = value; }
        }
        private double CODEDUF = 0;
        public double CODEDUF_
        {
            get { return CODEDUF; }
            set { CODEDUF = value; }
        }
        private string CODEGLO = "";
        public string CODEGLO_
        {
            get { return CODEGLO; }
            set { CODEGLO = value; }
        }
        private double CODEVUF = 0;
        public double CODEVUF_
        {
            get { return CODEVUF; }
            set { CODEVUF = value; }
        }
        private int CODETIR = 0;
        public int CODETIR_
        {
            get { return CODETIR; }
            set { CODETIR = value; }
        }
        private Int64 CODENUR = 0;
        public Int64 CODENUR_
        {
            get { return CODENUR; }
            set { CODENUR = value; }
        }
        private DateTime CODEFER = new DateTime(1900, 1, 1);
        public DateTime CODEFER_
        {
            get { return CODEFER; }
            set { CODEFER = value; }
        }
        private DateTime CODEFVR = new DateTime(1900, 1, 1);
        public DateTime CODEFVR_
        {
            get { return CODEFVR; }
            set { CODEFVR = value; }
        }
        private Int64 CODEIND = 0;
        public Int64 CODEIND_
        {
            get { return CODEIND; }
            set { CODEIND = value; }
        }
        private string CODENOM = "";
        public string CODENOM_
        {
            get { return CODENOM; }
            set { CODENOM = value; }
        }
        private string CODEGLGR = "";
        public string CODEGLGR_
        {
            get { return CODEGLGR; }
            set { CODEGLGR = value; }
        }
        /// <summary>
        /// Table name taken from the Tablas enum. Every query and write here uses it, except the
        /// detail query in DtDocPend(string, bool), which names LIBRODIARIO directly.
        /// </summary>
        private string Tabla = Tablas.LIBRODIARIO.ToString();
        /// <summary>
        /// Holds the last result of Recupera. Llenaclase reads its first row, so calling Llenaclase
        /// before Recupera only resets the fields.
        /// </summary>
        DataTable CtaDt = new DataTable();

        /// <summary>
        /// Always starts with the CODEANA condition, so callers can append the text straight after
        /// the table name. Documento adds the other five key columns, and the date goes between #
        /// signs after Subruti.ConvfechaAno formats it. With CODEANA 120, CODETIP 1, CODELIN 3,
        /// CODEDOC 2 and CODENUE 4501, the text begins " WHERE  CODEANA=120 AND CODETIP=1 AND
        /// CODELIN=3 AND CODEDOC=2 AND CODENUE=4501 AND CODEFEC=#".
        /// </summary>
        private string DevuelveWere(string Cual)
        {
        Subruti Sub = new Subruti();
        StringBuilder Cadena = new StringBuilder();
        Cadena.Append(" WHERE  CODEANA="+CODEANA.ToString());
        if (Cual==Tipo.Documento.ToString())
        {
            Cadena.Append(" AND CODETIP=" + CODETIP);
            Cadena.Append(" AND CODELIN=" + CODELIN + " AND CODEDOC=" + CODEDOC);
            Cadena.Append(" AND CODENUE=" + CODENUE);
            Cadena.Append(" AND CODEFEC=#" + Sub.ConvfechaAno(CODEFEC) +"#");
        }
        return Cadena.ToString();
        }
        /// <summary>
        /// Deletes the rows matching the document key through ClassBaseDatos.EliminaRegistro.
        /// Returns false only when that call reports failure.
        /// </summary>
        public bool Elimina()
        {
            bool Resultado = true;
            InsUpd = TipoGrabacion.DELETE.ToString();
            ClassBaseDatos Base = new ClassBaseDatos();
            Subruti Sub = new Subruti();
            Were = DevuelveWere(Tipo.Documento.ToString());
            StringBuilder Buil = new StringBuilder(Sub.SqlGraba(Tabla, ISqlStr(),InsUpd, Were, false));
            if (!Base.EliminaRegistro(Tabla, Were))
            {
                Resultado = false;
            }
            return Resultado;
        }
        /// <summary>
        /// Builds the 23-by-3 description that Subruti.SqlGraba uses. Column 0 is the column name,
        /// column 1 the value from ToString, and column 2 the code CampoTipo returns for the .NET
        /// type name, such as System.Int32. Rows follow the order of the field declarations. Dates
        /// and doubles become text in the current culture, so their text depends on the machine's
        /// regional settings.
        /// </summary>
        public string[,] ISqlStr()
        {
            Subruti Sub = new Subruti();
            string[,] MatSql = new string[23, 3];
            MatSql[0, 0] = "CODETIP"; MatSql[0, 1] = CODETIP.ToString(); MatSql[0, 2] = Sub.CampoTipo(CODETIP.GetType().ToString());
            MatSql[1, 0] = "CODENUM"; MatSql[1, 1] = CODENUM.ToString(); MatSql[1, 2] = Sub.CampoTipo(CODENUM.GetType().ToString());
            MatSql[2, 0] = "CODEFEC"; MatSql[2, 1] = CODEFEC.ToString(); MatSql[2, 2] = Sub.CampoTipo(CODEFEC.GetType().ToString());
            MatSql[3, 0] = "CODELIN"; MatSql[3, 1] = CODELIN.ToString(); MatSql[3, 2] = Sub.CampoTipo(CODELIN.GetType().ToString());
            MatSql[4, 0] = "CODECUE"; MatSql[4, 1] = CODECUE.ToString(); MatSql[4, 2] = Sub.CampoTipo(CODECUE.GetType().ToString());
            MatSql[5, 0] = "CODECEN"; MatSql[5, 1] = CODECEN.ToString(); MatSql[5, 2] = Sub.CampoTipo(CODECEN.GetType().ToString());
            MatSql[6, 0] = "CODEANA"; MatSql[6, 1] = CODEANA.ToString(); MatSql[6, 2] = Sub.CampoTipo(CODEANA.GetType().ToString());
            MatSql[7, 0] = "CODEDOC"; MatSql[7, 1] = CODEDOC.ToString(); MatSql[7, 2] = Sub.CampoTipo(CODEDOC.GetType().ToString());
            MatSql[8, 0] = "CODENUE"; MatSql[8, 1] = CODENUE.ToString(); MatSql[8, 2] = Sub.CampoTipo(CODENUE.GetType().ToString());
            MatSql[9, 0] = "CODEFEE"; MatSql[9, 1] = CODEFEE.ToString(); MatSql[9, 2] = Sub.CampoTipo(CODEFEE.GetType().ToString());
            MatSql[10, 0] = "CODEFVE"; MatSql[10, 1] = CODEFVE.ToString(); MatSql[10, 2] = Sub.CampoTipo(CODEFVE.GetType().ToString());
            MatSql[11, 0] = "CODEDEB"; MatSql[11, 1] = CODEDEB.ToString(); MatSql[11, 2] = Sub.CampoTipo(CODEDEB.GetType().ToString());
            MatSql[12, 0] = "CODEHAB"; MatSql[12, 1] = CODEHAB.ToString(); MatSql[12, 2] = Sub.CampoTipo(CODEHAB.GetType().ToString());
            MatSql[13, 0] = "CODEDUF"; MatSql[13, 1] = CODEDUF.ToString(); MatSql[13, 2] = Sub.CampoTipo(CODEDUF.GetType().ToString());
            MatSql[14, 0] = "CODEGLO"; MatSql[14, 1] = CODEGLO.ToString(); MatSql[14, 2] = Sub.CampoTipo(CODEGLO.GetType().ToString());
            MatSql[15, 0] = "CODEVUF"; MatSql[15, 1] = CODEVUF.ToString(); MatSql[15, 2] = Sub.CampoTipo(CODEVUF.GetType().ToString());
            MatSql[16, 0] = "CODETIR"; MatSql[16, 1] = CODETIR.ToString(); MatSql[16, 2] = Sub.CampoTipo(CODETIR.GetType().ToString());
            MatSql[17, 0] = "CODENUR"; MatSql[17, 1] = CODENUR.ToString(); MatSql[17, 2] = Sub.CampoTipo(CODENUR.GetType().ToString());
            MatSql[18, 0] = "CODEFER"; MatSql[18, 1] = CODEFER.ToString(); MatSql[18, 2] = Sub.CampoTipo(CODEFER.GetType().ToString());
            MatSql[19, 0] = "CODEFVR"; MatSql[19, 1] = CODEFVR.ToString(); MatSql[19, 2] = Sub.CampoTipo(CODEFVR.GetType().ToString());
            MatSql[20, 0] = "CODEIND"; MatSql[20, 1] = CODEIND.ToString(); MatSql[20, 2] = Sub.CampoTipo(CODEIND.GetType().ToString());
            MatSql[21, 0] = "CODENOM"; MatSql[21, 1] = CODENOM.ToString(); MatSql[21, 2] = Sub.CampoTipo(CODENOM.GetType().ToString());
            MatSql[22, 0] = "CODEGLGR"; MatSql[22, 1] = CODEGLGR.ToString(); MatSql[22, 2] = Sub.CampoTipo(CODEGLGR.GetType().ToString());

            return MatSql;
        }
        /// <summary>
        /// Counts rows matching the document key. If ClassBaseDatos.ExisteRegistro reports a match,
        /// the save becomes an UPDATE limited to that key; otherwise it becomes an INSERT with an
        /// empty WHERE. Returns the chosen operation name and leaves it, with the WHERE text, in
        /// InsUpd and Were for Graba.
        /// </summary>
        public string ExisteRegistro()
        {
            ClassBaseDatos Base = new ClassBaseDatos();
            if (Base.ExisteRegistro("SELECT COUNT(CODEANA) FROM " + Tabla +
                DevuelveWere(Tipo.Documento.ToString())))
            {
                InsUpd = TipoGrabacion.UPDATE.ToString();
                Were = DevuelveWere(Tipo.Documento.ToString());
            }
            else
            {
                InsUpd = TipoGrabacion.INSERT.ToString();
                Were = "";
            }
            return InsUpd;
        }
        public bool Graba()
        {
            Subruti Sub = new Subruti();
            ClassBaseDatos Base = new ClassBaseDatos();
            // Must run before SqlGraba because it sets InsUpd and Were; on a fresh object both
            // would otherwise still be null.
            ExisteRegistro();
            // Returns whatever ClassBaseDatos.Graba reports for the generated statement.
            bool Esta = Base.Graba(Sub.SqlGraba(Tabla, ISqlStr(), InsUpd, Were, false));
            return Esta;
        }
        /// <summary>
        /// Returns every row of the table ordered by CODEANA, without touching the fields or CtaDt.
        /// The local Tabla hides the field, so the field is reached through this.Tabla.
        /// </summary>
        public DataTable RecuperaTabla()
        {
            ClassBaseDatos Base = new ClassBaseDatos();
            DataTable Tabla = Base.TablaConFiltro(this.Tabla,"select * from "+this.Tabla+" order by CODEANA");
            return Tabla;
        }
        /// <summary>
        /// Reads the rows matching the key built from the current fields, keeps them in CtaDt and
        /// reloads the fields from the first row. When nothing matches, Llenaclase resets every
        /// field to its default, including the key fields just used.
        /// </summary>
        public DataTable Recupera()
        {
            ClassBaseDatos Base = new ClassBaseDatos();
            DataTable Tabla= Base.TablaConFiltro(this.Tabla,"select * from " + 
            this.Tabla+DevuelveWere(Tipo.Documento.ToString()));
            CtaDt = Tabla;
            Llenaclase();
            return Tabla;
        }
        /// <summary>
        /// Resets every field to the same default as its declaration, so no value from an earlier
        /// record survives a reload.
        /// </summary>
        private void LimpiaDatos()
        {
            CODETIP = 0;
            CODENUM = 0;
            CODEFEC = new DateTime(1900, 1, 1);
            CODELIN = 0;
            CODECUE = 0;
            CODECEN = 0;
            CODEANA = 0;
            CODEDOC = 0;
            CODENUE = 0;
            CODEFEE = new DateTime(1900, 1, 1);
            CODEFVE = new DateTime(1900, 1, 1);
            CODEDEB = 0;
            CODEHAB = 0;
            CODEDUF = 0;
            CODEGLO = "";
            CODEVUF = 0;
            CODETIR = 0;
            CODENUR = 0;
            CODEFER = new DateTime(1900, 1, 1);
            CODEFVR = new DateTime(1900, 1, 1);
            CODEIND = 0;
            CODENOM = "";
            CODEGLGR = "";
        }
        public void Llenaclase()
        {
            // Clearing first means an empty CtaDt leaves all fields at their defaults.
            LimpiaDatos();
            // Only the first row is copied, even when the key matches several rows.
            if (CtaDt.Rows.Count > 0)
            {
                DataTable Tabla = CtaDt;
                // A failed TryParse, including a database null whose ToString is empty, writes 0
                // for numbers and DateTime.MinValue for dates, not the 1900 default set by
                // LimpiaDatos.
                Int32.TryParse(Tabla.Rows[0]["CODETIP"].ToString(), out CODETIP);
                Int32.TryParse(Tabla.Rows[0]["CODENUM"].ToString(), out CODENUM);
                DateTime.TryParse(Tabla.Rows[0]["CODEFEC"].ToString(), out CODEFEC);
                Int32.TryParse(Tabla.Rows[0]["CODELIN"].ToString(), out CODELIN);
                Int32.TryParse(Tabla.Rows[0]["CODECUE"].ToString(), out CODECUE);
                Int32.TryParse(Tabla.Rows[0]["CODECEN"].ToString(), out CODECEN);
                Int32.TryParse(Tabla.Rows[0]["CODEANA"].ToString(), out CODEANA);
                Int32.TryParse(Tabla.Rows[0]["CODEDOC"].ToString(), out CODEDOC);
                Int32.TryParse(Tabla.Rows[0]["CODENUE"].ToString(), out CODENUE);
                DateTime.TryParse(Tabla.Rows[0]["CODEFEE"].ToString(), out CODEFEE);
                DateTime.TryParse(Tabla.Rows[0]["CODEFVE"].ToString(), out CODEFVE);
                Int64.TryParse(Tabla.Rows[0]["CODEDEB"].ToString(), out CODEDEB);
                Int64.TryParse(Tabla.Rows[0]["CODEHAB"].ToString(), out CODEHAB);
                double.TryParse(Tabla.Rows[0]["CODEDUF"].ToString(), out CODEDUF);
                // Text columns are trimmed, and a null becomes an empty string.
                CODEGLO = Tabla.Rows[0]["CODEGLO"].ToString().Trim();
                Double.TryParse(Tabla.Rows[0]["CODEVUF"].ToString(), out CODEVUF);
                Int32.TryParse(Tabla.Rows[0]["CODETIR"].ToString(), out CODETIR);
                Int64.TryParse(Tabla.Rows[0]["CODENUR"].ToString(), out CODENUR);
                DateTime.TryParse(Tabla.Rows[0]["CODEFER"].ToString(), out CODEFER);
                DateTime.TryParse(Tabla.Rows[0]["CODEFVR"].ToString(), out CODEFVR);
                Int64.TryParse(Tabla.Rows[0]["CODEIND"].ToString(), out CODEIND);
                CODENOM = Tabla.Rows[0]["CODENOM"].ToString().Trim();
                CODEGLGR = Tabla.Rows[0]["CODEGLGR"].ToString().Trim();
            }
        }
        /// <summary>
        /// Lists the CODENUE values of one client whose summed debits minus summed credits are not
        /// zero, each written into both Doc and Doc1. For example, CODENUE 4501 with debits of 1000
        /// and credits of 400 leaves 600 and is listed. A group of 1000 and 1000 is left out. A
        /// group with only 300 of credits gives -300 and is listed.
        /// </summary>
        public DataTable DtDocPend(int Cliente)
        {
            ClassBaseDatos Base = new ClassBaseDatos();
            StringBuilder Cadena = new StringBuilder("select CODENUE, sum(CODEDEB) as MontoDoc,sum(CODEHAB) as MontoPago from " + Tabla);
            Cadena.Append(" where CODEANA=" + Cliente+ " group by CODENUE");
            DataTable Tab = Base.TablaConFiltro(Tabla, Cadena.ToString());
            Tab.Columns.Add("Saldo", typeof(Int64));
            Int64[] ValorCol = {0,0,0};
            DataTable FacNc = new DataTable();
            FacNc.Columns.Add("Doc", typeof(Int64));
            FacNc.Columns.Add("Doc1", typeof(Int64));
            for (int i = 0; i < Tab.Rows.Count; i++)
            {
                ValorCol = new Int64[] { 0, 0, 0 };
                // A null sum parses to 0 here.
                Int64.TryParse(Tab.Rows[i]["MontoDoc"].ToString(),out ValorCol[0]);
                Int64.TryParse(Tab.Rows[i]["MontoPago"].ToString(), out ValorCol[1]);
                if (ValorCol[0] - ValorCol[1] != 0)
                {
                    // DataTable converts the CODENUE text into the Int64 columns when the row is
                    // added.
                    FacNc.Rows.Add(Tab.Rows[i]["CODENUE"].ToString(), Tab.Rows[i]["CODENUE"].ToString()); 
                }
            }
            return FacNc;
        }
        /// <summary>
        /// Builds a client statement. Cliente is parsed to a long for the queries, so text that is
        /// not a number filters on CODEANA=0. With SoloConSaldo it returns one row per document
        /// with a nonzero balance; otherwise it returns every entry. In both cases it then writes
        /// running balances into SALDO and SALCLI.
        /// </summary>
        public DataTable DtDocPend(string Cliente, bool SoloConSaldo)
        {
            ClassBaseDatos Base = new ClassBaseDatos();
            long ClienteNum = 0;
            long.TryParse(Cliente, out ClienteNum);
            StringBuilder Cadena =new StringBuilder("select ");
            // Detail rows are ordered by CODENUE, then CODEFEC, within the client. The balance
            // loop below depends on rows of one CODENUE being adjacent.
            Cadena.Append("CODEANA,CODETIP,CODEDOC,CODELIN,CODENUE,CODEFEC,CODEFVE,CODEDEB,CODEHAB,CODENUR,CODEGLGR FROM LIBRODIARIO");
            Cadena.Append(" WHERE CODEANA=" + ClienteNum);
            Cadena.Append(" ORDER BY CODEANA,CODENUE,CODEFEC");
            DataTable TabLog = Base.TablaConFiltro(Tabla, Cadena.ToString());
            // Per-document totals, using the same grouping as DtDocPend(int).
            Cadena = new StringBuilder("select CODENUE, sum(CODEDEB) as MontoDoc,sum(CODEHAB) as MontoPago from " + Tabla);
            Cadena.Append(" where CODEANA=" + ClienteNum+" group by CODENUE");
            DataTable gr = Base.TablaConFiltro(Tabla, Cadena.ToString());

            Int64[] Valor = { 0, 0, 0 };
            // Clone copies only the structure. The result drops CODENUR and CODEGLGR, puts NOM in
            // second place and adds SALDO and SALCLI.
            DataTable TabRs = TabLog.Clone();
            TabRs.Columns.Remove("CODENUR");
            TabRs.Columns.Remove("CODEGLGR");
            TabRs.Columns.Add("NOM", typeof(string)).SetOrdinal(1);
            TabRs.Columns.Add("SALDO", typeof(Int64));
            TabRs.Columns.Add("SALCLI", typeof(Int64));
            if (SoloConSaldo)
            {
                // Each unbalanced document becomes one row whose CODEDEB holds the balance and
                // whose CODEHAB stays empty, so the loop below counts the balance once. CODEANA
                // receives Cliente as given, not the parsed number.
                for (int i = 0; i < gr.Rows.Count; i++)
                {
                    Valor = new Int64[] {0,0,0 };
                    Int64.TryParse(gr.Rows[i]["MontoDoc"].ToString(), out Valor[0]);
                    Int64.TryParse(gr.Rows[i]["MontoPago"].ToString(), out Valor[1]);
                    if (Valor[0]-Valor[1]!=0)
                    {
                        DataRow Fila = TabRs.NewRow();
                        Fila["CODENUE"] = gr.Rows[i]["CODENUE"].ToString();
                        Fila["CODEDEB"] =Valor[0]-Valor[1];
                        Fila["CODEANA"] = Cliente;
                        TabRs.Rows.Add(Fila);
                    }
                }
                // Fills the descriptive columns from the first row Select returns with the same
                // CODENUE and a positive debit. A document with only credits keeps these columns
                // empty.
                for (int i = 0; i < TabRs.Rows.Count; i++)
                {
                    DataRow[] Filas = TabLog.Select("CODENUE=" + TabRs.Rows[i]["CODENUE"].ToString() + " and CODEDEB>0");
                    if (Filas.Length>0)
                    {
                        TabRs.Rows[i]["CODETIP"]=Filas[0]["CODETIP"].ToString();
                        TabRs.Rows[i]["CODEDOC"] = Filas[0]["CODEDOC"].ToString();
                        TabRs.Rows[i]["CODELIN"]=Filas[0]["CODELIN"].ToString();
                        TabRs.Rows[i]["CODENUE"] = Filas[0]["CODENUE"].ToString();
                        TabRs.Rows[i]["CODEFEC"]=Filas[0]["CODEFEC"].ToString();
                        TabRs.Rows[i]["CODEFVE"] = Filas[0]["CODEFVE"].ToString();
                    }
                }
            }
            else
            {
                // Without the filter, every detail entry is copied with its amounts as Int64, and
                // a null amount becomes 0.
                for (int i = 0; i < TabLog.Rows.Count; i++)
                {
                    Valor = new Int64[] { 0, 0, 0 };
                    Int64.TryParse(TabLog.Rows[i]["CODEDEB"].ToString(), out Valor[0]);
                    Int64.TryParse(TabLog.Rows[i]["CODEHAB"].ToString(), out Valor[1]);
                    DataRow Fila = TabRs.NewRow();
                    Fila["CODEANA"] = TabLog.Rows[i]["CODEANA"].ToString();
                    Fila["CODETIP"] = TabLog.Rows[i]["CODETIP"].ToString();
                    Fila["CODEDOC"] = TabLog.Rows[i]["CODEDOC"].ToString();
                    Fila["CODELIN"] = TabLog.Rows[i]["CODELIN"].ToString();
                    Fila["CODEFEC"] = TabLog.Rows[i]["CODEFEC"].ToString();
                    Fila["CODEFVE"] = TabLog.Rows[i]["CODEFVE"].ToString();
                    Fila["CODENUE"] = TabLog.Rows[i]["CODENUE"].ToString();
                    Fila["CODEDEB"] =Valor[0];
                    Fila["CODEHAB"] = Valor[1];
                    TabRs.Rows.Add(Fila);
                }
            }
            // Valor[0] is the CODENUE of the current group, Valor[1] and Valor[2] the row's debit
            // and credit, Valor[3] the group's running balance and Valor[4] the client total.
            Valor = new Int64[] { 0, 0, 0, 0,0 };
            if (TabRs.Rows.Count>0)
            {
                Int64.TryParse(TabRs.Rows[0]["CODENUE"].ToString(), out Valor[0]);
            }
            // SALDO is written only on the last row of each CODENUE group, and SALCLI only on the
            // final row. For rows 4501 with a debit of 1000, 4501 with a credit of 300 and 4502
            // with a debit of 500, the second row gets SALDO 700 and the third gets SALDO 500 and
            // SALCLI 1200. A group change is found by comparing the next row's CODENUE text with
            // the text of the stored number.
            for (int i = 0; i < TabRs.Rows.Count; i++)
            {
                Valor[1] = 0; Valor[2] = 0;
                Int64.TryParse(TabRs.Rows[i]["CODEDEB"].ToString(), out Valor[1]);
                Int64.TryParse(TabRs.Rows[i]["CODEHAB"].ToString(), out Valor[2]);
                Valor[3] +=Valor[1]-Valor[2];
                Valor[4] += Valor[1] - Valor[2];
                if (i + 1 == TabRs.Rows.Count)
                {
                    TabRs.Rows[i]["SALDO"] = Valor[3];
                    TabRs.Rows[i]["SALCLI"] = Valor[4];
                }
                else
                {
                    if (TabRs.Rows[i+1]["CODENUE"].ToString()!=Valor[0].ToString())
                    {
                        TabRs.Rows[i]["SALDO"] = Valor[3];
                        Valor[3] = 0;
                        Int64.TryParse(TabRs.Rows[i + 1]["CODENUE"].ToString(), out Valor[0]);
                    }
                }
            }
            // NOM is not set anywhere else in this method. The table is passed by reference to
            // ClassClientes.LlenaRs, with CODEANA and NOM as the column names.
            ClassClientes Cl = new ClassClientes();
            Cl.LlenaRs(ref TabRs, "CODEANA", "NOM");
            return TabRs;
        }
    }
}
