namespace TontineMobile.BOJ
{
    /// <summary>
    /// CinetPay : contact a qui les transferts sont envoyes (les noms sont les cles JSON)
    /// </summary>
    public class clsCinetpayContact
    {
        #region Les Propriétés
        public string prefix { get; set; }
        public string phone { get; set; }
        public string name { get; set; }
        public string surname { get; set; }
        public string email { get; set; }
        #endregion
    }
}
