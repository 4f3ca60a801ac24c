/*
 * Holds one deposit row for a client or member: agency, piece number and date, account, client,
 * member and card ids, label and amount.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Acompte (versement) d'un client ou d'un membre
    /// </summary>
    public class clsMiccomptewebUserAcompteList
    {
        #region Les Propriétés
        public string AG_CODEAGENCE { get; set; }
        public string MC_NUMPIECE { get; set; }
        public string MC_DATEPIECE { get; set; }
        public string CO_CODECOMPTE { get; set; }
        public string CL_IDCLIENT { get; set; }
        public string MB_IDTIERS { get; set; }
        public string CT_IDCARTE { get; set; }
        public string MC_LIBELLE { get; set; }
        /// <summary>
        /// MC_MONTANT and MC_DATEPIECE are strings, so callers parse the amount and the date
        /// themselves.
        /// </summary>
        public string MC_MONTANT { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
