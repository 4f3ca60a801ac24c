namespace TontineMobile.BOJ
{
    /// <summary>
    /// CinetPay : transfert d'argent vers un contact (les noms sont les cles JSON)
    /// </summary>
    public class clsCinetpayMoneyContac
    {
        #region Les Propriétés
        public string prefix { get; set; }
        public string phone { get; set; }
        public string amount { get; set; }
        public string client_transaction_id { get; set; }
        public string notify_url { get; set; }
        #endregion
    }
}
