namespace TontineMobile.BOJ
{
    /// <summary>
    /// Resultat d'un traitement de SMS
    /// </summary>
    public class clsParams
    {
        #region Les Propriétés
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
