namespace TontineMobile.BOJ
{
    /// <summary>
    /// Operation en attente : sa validation
    /// </summary>
    public class clsMobiledetailoperationtontine
    {
        #region Les Propriétés
        public string AG_CODEAGENCE { get; set; }
        public string DT_DATEVALIDATION { get; set; }
        #endregion
    }
}
