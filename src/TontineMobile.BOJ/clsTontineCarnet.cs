/*
 * Describes one client's tontine card or booklet as strings: its ids and code, the saver, operator
 * and commercial, the booklet type and label, stake, balance, creation date and status, plus the
 * SL_ status fields.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Carnet (carte) de tontine d'un client
    /// </summary>
    public class clsTontineCarnet
    {
        #region Les Propriétés
        public string CT_IDCARTE { get; set; }
        public string AG_CODEAGENCE { get; set; }
        public string CT_CODECARTE { get; set; }
        public string EJ_IDEPARGNANTJOURNALIER { get; set; }
        public string OP_CODEOPERATEUR { get; set; }
        public string CM_IDCOMMERCIAL { get; set; }
        public string TC_CODECARTETYPECARNET { get; set; }
        public string TC_LIBELLE { get; set; }
        public string MI_VALEUR { get; set; }
        /// <summary>
        /// CT_SOLDE and MI_VALEUR are strings, so amounts arrive unparsed.
        /// </summary>
        public string CT_SOLDE { get; set; }
        public string CT_DATECREATION { get; set; }
        public string CT_STATUT { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
