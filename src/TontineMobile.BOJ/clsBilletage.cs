/*
 * Ties one denomination count of a cash movement to its billetage piece, its movement piece and
 * its ledger account.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Billetage (coupures) d'un mouvement de caisse
    /// </summary>
    public class clsBilletage
    {
        #region Les Propriétés
        public string AG_CODEAGENCE { get; set; }
        public string BI_NUMPIECE { get; set; }
        public string BI_NUMSEQUENCE { get; set; }
        public string CB_CODECOUPURE { get; set; }
        public string MC_NUMPIECE { get; set; }
        public string MC_NUMSEQUENCE { get; set; }
        public string PL_CODENUMCOMPTE { get; set; }
        public string TYPEOPERATION { get; set; }
        /// <summary>
        /// Both counts are int and start at 0 when not set.
        /// </summary>
        public int BI_QUANTITEENTREE { get; set; }
        public int BI_QUANTITESORTIE { get; set; }
        /// <summary>
        /// A DateTime rather than a string, so an unset value reads DateTime.MinValue.
        /// </summary>
        public System.DateTime MC_DATEPIECE { get; set; }
        #endregion
    }
}
