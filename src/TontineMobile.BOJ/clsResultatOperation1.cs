/*
 * Returns what a deposit operation produced: agency, point of sale, account, object and client
 * ids, the client's phone and e-mail, the agency e-mail settings, piece date, slip number, an
 * ENVOISMS value, the message texts and the receipt lines.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Resultat d'une operation de versement : piece, client, messages du SMS et de l'e-mail
    /// </summary>
    public class clsResultatOperation1
    {
        #region Les Propriétés
        public string AG_CODEAGENCE { get; set; }
        public string PV_CODEPOINTVENTE { get; set; }
        public string CO_CODECOMPTE { get; set; }
        public string OB_NOMOBJET { get; set; }
        public string CL_IDCLIENT { get; set; }
        public string CL_TELEPHONE { get; set; }
        public string EJ_EMAIL { get; set; }
        public string AG_EMAIL { get; set; }
        public string AG_EMAILMOTDEPASSE { get; set; }
        public string MC_DATEPIECE { get; set; }
        public string NUMEROBORDEREAU { get; set; }
        /// <summary>
        /// ENVOISMS is a string, not a bool, so its meaning rests on the values that callers agree
        /// on.
        /// </summary>
        public string ENVOISMS { get; set; }
        public string SL_MESSAGECLIENT { get; set; }
        public string SL_MESSAGEOBJET { get; set; }
        public string SL_LIBELLE1 { get; set; }
        public string SL_LIBELLE2 { get; set; }
        public string SL_RESULTATAPI { get; set; }
        public string SL_MESSAGEAPI { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        /// <summary>
        /// clsReeditions starts null and must be created before any lines are added.
        /// </summary>
        public System.Collections.Generic.List<clsReedition> clsReeditions { get; set; }
        #endregion
    }
}
