namespace TontineMobile.BOJ
{
    /// <summary>
    /// CinetPay : cle d'API et mot de passe de la demande de jeton
    /// </summary>
    public class clsCinetpaytoken
    {
        #region Les Propriétés
        public string Apikey { get; set; }
        public string Password { get; set; }
        #endregion
    }
}
