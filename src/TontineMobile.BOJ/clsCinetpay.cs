namespace TontineMobile.BOJ
{
    /// <summary>
    /// CinetPay : reponse de auth/login (les noms sont les cles JSON)
    /// </summary>
    public class clsCinetpay
    {
        #region Les Propriétés
        public string code { get; set; }
        public string message { get; set; }
        public clsDataToken data { get; set; }
        #endregion
    }
}
