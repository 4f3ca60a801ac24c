using System;
using System.IO;

namespace TontineMobile.WCF.Controllers
{
    /// <summary>
    /// Enregistrement des LOG dans un fichier
    /// </summary>
    public class LogController
    {
        private static readonly object _Verrou = new object();

        //------------------------------------------------------------------------------
        //Ajoute une ligne datee au fichier de log (dossier Log a cote du programme)
        //------------------------------------------------------------------------------
        public void EcrireDansFichierLog(string vppMethode, string vppMessage)
        {
            string vlpDossier = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            lock (_Verrou)
            {
                Directory.CreateDirectory(vlpDossier);
                File.AppendAllText(Path.Combine(vlpDossier, "TontineMobile.log"),
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " [" + vppMethode + "] " + vppMessage + Environment.NewLine);
            }
        }
    }
}
