namespace TontineMobile.BOJ
{
    /// <summary>
    /// Resultat d'un controle ou d'un message du systeme
    /// </summary>
    public class clsMiccomptewebResultat
    {
        #region Les Propriétés
        public string SL_NUMEROTRANSACTION { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
