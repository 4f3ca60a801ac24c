/*
 * Holds a ledger account with both PL_CODENUMCOMPTE and PL_NUMCOMPTE, its label and the SL_ status
 * strings; the billetage and accounting-entry records carry PL_CODENUMCOMPTE.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Compte du plan comptable
    /// </summary>
    public class clsPlancomptable
    {
        #region Les Propriétés
        public string PL_CODENUMCOMPTE { get; set; }
        public string PL_NUMCOMPTE { get; set; }
        public string PL_LIBELLE { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
