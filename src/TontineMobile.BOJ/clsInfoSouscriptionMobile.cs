/*
 * Gathers what a subscription lookup returns in one flat record: subscription code, saver id and
 * names, account and card codes, phone, e-mail, status and a transaction number.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Souscription a la banque mobile d'un numero de telephone, ou d'une operation, avec son agence
    /// </summary>
    public class clsInfoSouscriptionMobile
    {
        #region Les Propriétés
        public string AG_CODEAGENCE { get; set; }
        public string AG_RAISONSOCIAL { get; set; }
        public string SO_CODESOUSCRIPTION { get; set; }
        public string EJ_IDEPARGNANTJOURNALIER { get; set; }
        public string EJ_NOMEPARGNANTJOURNALIER { get; set; }
        public string EJ_PRENOMEPARGNANTJOURNALIER { get; set; }
        public string CO_CODECOMPTE { get; set; }
        public string CT_CODECARTE { get; set; }
        public string SO_TELEPHONE { get; set; }
        public string SO_EMAIL { get; set; }
        /// <summary>
        /// SO_STATUT is a free string; this class enforces no set of allowed values.
        /// </summary>
        public string SO_STATUT { get; set; }
        public string DT_NUMEROTRANSACTION { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
