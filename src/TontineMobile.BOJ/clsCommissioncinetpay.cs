/*
 * Pairs an amount with its commission or fee, both kept as strings, so callers parse them before
 * any arithmetic; the SL_ strings carry the status.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// Commission (ou frais) sur un montant
    /// </summary>
    public class clsCommissioncinetpay
    {
        #region Les Propriétés
        public string SL_MONTANT { get; set; }
        public string SL_COMMISSION { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
