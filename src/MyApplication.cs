/*
 * Defines a plain data record for an installed application. One constructor sets every field to
 * empty, zero, false or null, and the other copies eight given values one-to-one without any
 * checks.
 */
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml;
using DiagnosticoFramework;
using PdfSharp.Pdf;
using DevExpress.XtraCharts;

namespace DiagnosticoFramework
{
    //Esta clase es para almacenar la información de la aplicación
    /// <summary>
    /// Holds one installed application's details; every field is public and mutable, so any
    /// caller can change a record after it is built.
    /// </summary>
    public class MyApplication
    {
        public string nombreAplicacion;
        public int anioAplicacion;
        public int releaseAplicacion;
        public string lineaAplicacion;
        public string fechaAplicacion;
        public bool bEsMayorPlusM13;
        public string numeroSerie;
        /// <summary>
        /// Stays null when the parameterless constructor is used.
        /// </summary>
        public XmlNode node;

        /// <summary>
        /// Strings start as string.Empty rather than null, so they can be read without null checks
        /// until a caller assigns them.
        /// </summary>
        public MyApplication()
        {
            nombreAplicacion = string.Empty;
            anioAplicacion = 0;
            releaseAplicacion = 0;
            lineaAplicacion = string.Empty;
            fechaAplicacion = string.Empty;
            bEsMayorPlusM13 = false;
            numeroSerie = string.Empty;
            node = null;
        }

        /// <summary>
        /// Arguments are stored as given, including nulls. The XmlNode is kept as the same
        /// reference, so later changes to that node show through this record.
        /// </summary>
        public MyApplication(string nombreAplicacion,
                             int anioAplicacion,
                             int releaseAplicacion,
                             string lineaAplicacion,
                             string fechaAplicacion,
                             bool bEsMayorPlusM13,
                             string numeroSerie,
                             XmlNode node)
        {
            this.nombreAplicacion = nombreAplicacion;
            this.anioAplicacion = anioAplicacion;
            this.releaseAplicacion = releaseAplicacion;
            this.lineaAplicacion = lineaAplicacion;
            this.fechaAplicacion = fechaAplicacion;
            this.bEsMayorPlusM13 = bEsMayorPlusM13;
            this.numeroSerie = numeroSerie;
            this.node = node;
        }
    }
}
