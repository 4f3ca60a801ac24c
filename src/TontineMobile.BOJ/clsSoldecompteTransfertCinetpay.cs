/*
 * Holds a CinetPay balance reply: a code and message as strings, with the balance details nested
 * in a clsDataSolde object.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// CinetPay : reponse de transfer/check/balance
    /// </summary>
    public class clsSoldecompteTransfertCinetpay
    {
        #region Les Propriétés
        public string code { get; set; }
        public string message { get; set; }
        public clsDataSolde data { get; set; }
        #endregion
    }
}
