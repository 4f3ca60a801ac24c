/*
 * Carries a logged-in mobile session: agency, operator, client id, login, display name, session
 * key, contact details and working day, followed by the client and API messages of the login step.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Compte web : connexion a l'application mobile
    /// </summary>
    public class clsMiccomptewebUserLogin
    {
        #region Les Propriétés
        public string AG_CODEAGENCE { get; set; }
        public string OP_CODEOPERATEUR { get; set; }
        public string CL_IDCLIENT { get; set; }
        public string SL_LOGIN { get; set; }
        public string SL_NOMPRENOM { get; set; }
        /// <summary>
        /// The deferred parameter classes carry a field with the same name, SL_CLESESSION.
        /// </summary>
        public string SL_CLESESSION { get; set; }
        public string CL_TELEPHONE { get; set; }
        public string CL_EMAIL { get; set; }
        public string JT_DATEJOURNEETRAVAIL { get; set; }
        /// <summary>
        /// The only int here, so it reads 0 until it is set.
        /// </summary>
        public int SL_NOMBRECONNECTION { get; set; }
        public string SL_MESSAGECLIENT { get; set; }
        public string SL_MESSAGEOBJET { get; set; }
        public string SL_LIBELLE1 { get; set; }
        public string SL_LIBELLE2 { get; set; }
        public string SL_RESULTATAPI { get; set; }
        public string SL_MESSAGEAPI { get; set; }
        //Image (base64) rendue par pvgDownloadPhotoSignature
        public string IM_IMAGE { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
