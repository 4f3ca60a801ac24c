/*
 * Represents one movement line, all as strings, keyed by agency, piece number and sequence; it
 * names the account, client, card, operator and operation type, and carries label, reference,
 * third party, direction and amount.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Ligne d'un releve de compte ou du brouillard d'un operateur
    /// </summary>
    public class clsTontinewebUserTransaction
    {
        #region Les Propriétés
        public string AG_CODEAGENCE { get; set; }
        public string MC_NUMPIECE { get; set; }
        public string MC_NUMSEQUENCE { get; set; }
        public string MC_DATEPIECE { get; set; }
        public string CO_CODECOMPTE { get; set; }
        public string CL_IDCLIENT { get; set; }
        public string CT_IDCARTE { get; set; }
        public string OP_CODEOPERATEUR { get; set; }
        public string TO_CODETYPEOPERATION { get; set; }
        public string MC_LIBELLE { get; set; }
        public string MC_REFERENCEPIECE { get; set; }
        public string MC_NOMTIERS { get; set; }
        public string MC_SENS { get; set; }
        /// <summary>
        /// MC_MONTANT is text here, so amounts must be parsed before any arithmetic.
        /// </summary>
        public string MC_MONTANT { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
