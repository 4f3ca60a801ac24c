/*
 * Holds one saver row of the client list: agency and point of sale, the saver's id, code, names
 * and phone, the operator and commercial codes, the creation date and the status.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Client (epargnant) de la liste des clients
    /// </summary>
    public class clsListedesclients
    {
        #region Les Propriétés
        public string AG_CODEAGENCE { get; set; }
        public string PV_CODEPOINTVENTE { get; set; }
        public string EJ_IDEPARGNANTJOURNALIER { get; set; }
        public string EJ_CODEEPARGNANTJOURNALIER { get; set; }
        public string EJ_NOMEPARGNANTJOURNALIER { get; set; }
        public string EJ_PRENOMEPARGNANTJOURNALIER { get; set; }
        public string EJ_TELEPHONE { get; set; }
        public string OP_CODEOPERATEUR { get; set; }
        public string CM_IDCOMMERCIAL { get; set; }
        /// <summary>
        /// EJ_DATECREATION is a string, not a DateTime, so any date format passes through unparsed.
        /// </summary>
        public string EJ_DATECREATION { get; set; }
        public string EJ_STATUT { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
