namespace TontineMobile.BOJ
{
    /// <summary>
    /// CinetPay : solde du compte de transfert
    /// </summary>
    public class clsDataSolde
    {
        #region Les Propriétés
        public string amount { get; set; }
        public string inUsing { get; set; }
        public string available { get; set; }
        #endregion
    }
}
