namespace TontineMobile.BOJ
{
    /// <summary>
    /// CinetPay : jeton de la reponse de auth/login
    /// </summary>
    public class clsDataToken
    {
        #region Les Propriétés
        public string token { get; set; }
        #endregion
    }
}
