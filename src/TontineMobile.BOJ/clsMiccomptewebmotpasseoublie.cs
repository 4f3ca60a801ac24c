/*
 * Carries a forgotten-password request and the result of operations that send an SMS: the client's
 * agency, point of sale, account and phone, the agency e-mail settings, a validation code with its
 * date and hour, the piece number and date, and the client and API messages.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Mot de passe oublie (code de validation) et resultat des operations qui envoient un SMS
    /// </summary>
    public class clsMiccomptewebmotpasseoublie
    {
        #region Les Propriétés
        public string AG_CODEAGENCE { get; set; }
        public string PV_CODEPOINTVENTE { get; set; }
        public string CO_CODECOMPTE { get; set; }
        public string OB_NOMOBJET { get; set; }
        public string OP_CODEOPERATEUR { get; set; }
        public string CL_IDCLIENT { get; set; }
        public string CL_TELEPHONE { get; set; }
        public string AG_EMAIL { get; set; }
        public string AG_EMAILMOTDEPASSE { get; set; }
        /// <summary>
        /// RP_DATE and RP_HEURE are separate strings, so the date and the time of the validation
        /// code arrive as two unparsed texts.
        /// </summary>
        public string RP_CODEVALIDATION { get; set; }
        public string RP_DATE { get; set; }
        public string RP_HEURE { get; set; }
        public string MC_NUMPIECE { get; set; }
        public string MC_DATEPIECE { get; set; }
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
        #endregion
    }
}
