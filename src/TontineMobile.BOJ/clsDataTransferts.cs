/*
 * Maps the CinetPay money-send reply: a code, a message and a data list of clsCinetpayMoneyContac
 * entries, which is null until assigned.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// CinetPay : reponse de transfer/money/send/contact
    /// </summary>
    public class clsDataTransferts
    {
        #region Les Propriétés
        public string code { get; set; }
        public string message { get; set; }
        public System.Collections.Generic.List<clsCinetpayMoneyContac> data { get; set; }
        #endregion
    }
}
