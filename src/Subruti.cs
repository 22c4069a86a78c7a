using System;
using System.Globalization;
using System.Windows.Forms;

namespace leerClientes
{
    class Subruti
    {
        /// <summary>
        /// The field kind of a .NET type name: "n" number, "f" date, "c" text.
        /// </summary>
        public string CampoTipo(string NombreTipo)
        {
            switch (NombreTipo)
            {
                case "System.Int32":
                case "System.Int64":
                case "System.Double":
                    return "n";
                case "System.DateTime":
                    return "f";
                default:
                    return "c";
            }
        }

        /// <summary>
        /// The date year first, as it goes between # marks in a query.
        /// </summary>
        public string ConvfechaAno(DateTime Fecha)
        {
            return Fecha.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Builds the INSERT, UPDATE or DELETE statement of Tabla from the rows of Campos (name,
        /// value as text in the current culture, CampoTipo kind). Were follows UPDATE and DELETE.
        /// Opcion changes nothing.
        /// </summary>
        public string SqlGraba(string Tabla, string[,] Campos, string InsUpd, string Were, Boolean Opcion)
        {
            if (InsUpd == TipoGrabacion.DELETE.ToString()) { return "DELETE FROM " + Tabla + Were; }

            string[] Nombres = new string[Campos.GetLength(0)];
            string[] Valores = new string[Campos.GetLength(0)];
            for (int i = 0; i < Nombres.Length; i++)
            {
                Nombres[i] = Campos[i, 0];
                if (Campos[i, 2] == "f") { Valores[i] = "#" + ConvfechaAno(DateTime.Parse(Campos[i, 1])) + "#"; }
                else if (Campos[i, 2] == "n") { Valores[i] = decimal.Parse(Campos[i, 1], NumberStyles.Float).ToString(CultureInfo.InvariantCulture); }
                else { Valores[i] = "'" + Campos[i, 1].Replace("'", "''") + "'"; }
            }

            if (InsUpd == TipoGrabacion.INSERT.ToString())
            {
                return "INSERT INTO " + Tabla + " (" + String.Join(",", Nombres) + ") VALUES (" + String.Join(",", Valores) + ")";
            }
            for (int i = 0; i < Nombres.Length; i++) { Valores[i] = Nombres[i] + "=" + Valores[i]; }
            return "UPDATE " + Tabla + " SET " + String.Join(",", Valores) + Were;
        }

        /// <summary>
        /// Each row of Formato names a column of the grid, its header text and its kind in
        /// CampoTipo's codes; a text column ("c") is shown left-aligned.
        /// </summary>
        public void FormateaColumDatagrid(string[,] Formato, ref DataGridView Dtg)
        {
            for (int i = 0; i < Formato.GetLength(0); i++)
            {
                DataGridViewColumn Columna = Dtg.Columns[Formato[i, 0]];
                Columna.HeaderText = Formato[i, 1];
                if (Formato[i, 2] == "c") { Columna.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft; }
            }
        }
    }
}
