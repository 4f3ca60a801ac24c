/*
 * Describes one tontine deposit or transfer of an agency as strings: the piece, the card, the
 * saver's code, names and phone, the amount and operator, and the transfer's number, type and
 * status.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Versement ou virement tontine d'une agence
    /// </summary>
    public class clsTransactiontontine
    {
        #region Les Propriétés
        public string AG_CODEAGENCE { get; set; }
        public string MC_NUMPIECE { get; set; }
        public string MC_DATEPIECE { get; set; }
        public string CT_CODECARTE { get; set; }
        public string EJ_CODEEPARGNANTJOURNALIER { get; set; }
        public string EJ_NOMEPARGNANTJOURNALIER { get; set; }
        public string EJ_PRENOMEPARGNANTJOURNALIER { get; set; }
        public string EJ_TELEPHONE { get; set; }
        public string MC_MONTANT { get; set; }
        public string OP_CODEOPERATEUR { get; set; }
        /// <summary>
        /// The VR_ fields describe the transfer itself and stay separate from the MC_ piece fields.
        /// </summary>
        public string VR_NUMEROTRANSACTION { get; set; }
        public string VR_TYPEVIREMENT { get; set; }
        public string VR_STATUT { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
