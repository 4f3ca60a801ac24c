/*
 * Holds one movement line of a piece for a printed or reprinted receipt: agency, piece number,
 * sequence and date, point of sale, account, client, card, operator, operation type, label,
 * reference, third-party name, direction, amount, and the client and API messages.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Ligne (mouvement) d'une piece, pour le recu et sa reedition
    /// </summary>
    public class clsReedition
    {
        #region Les Propriétés
        public string AG_CODEAGENCE { get; set; }
        public string MC_NUMPIECE { get; set; }
        public string MC_NUMSEQUENCE { get; set; }
        public string MC_DATEPIECE { get; set; }
        public string PV_CODEPOINTVENTE { get; set; }
        public string CO_CODECOMPTE { get; set; }
        public string CL_IDCLIENT { get; set; }
        public string CT_IDCARTE { get; set; }
        public string OP_CODEOPERATEUR { get; set; }
        public string TO_CODETYPEOPERATION { get; set; }
        public string MC_LIBELLE { get; set; }
        public string MC_REFERENCEPIECE { get; set; }
        public string MC_NOMTIERS { get; set; }
        /// <summary>
        /// MC_SENS and MC_MONTANT are strings; this class neither checks nor parses the direction
        /// and the amount.
        /// </summary>
        public string MC_SENS { get; set; }
        public string MC_MONTANT { get; set; }
        public string OB_NOMOBJET { get; set; }
        public string SL_MESSAGECLIENT { get; set; }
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
