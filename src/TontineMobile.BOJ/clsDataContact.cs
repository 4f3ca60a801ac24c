/*
 * Maps the CinetPay transfer/contact reply: a code, a message and a data list of
 * clsCinetpayContact, which is null until assigned.
 */
namespace TontineMobile.BOJ
{
    /// <summary>
    /// CinetPay : reponse de transfer/contact
    /// </summary>
    public class clsDataContact
    {
        #region Les Propriétés
        public string code { get; set; }
        public string message { get; set; }
        public System.Collections.Generic.List<clsCinetpayContact> data { get; set; }
        #endregion
    }
}
