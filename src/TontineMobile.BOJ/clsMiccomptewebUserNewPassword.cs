namespace TontineMobile.BOJ
{
    /// <summary>
    /// Compte web : nouveau mot de passe, modification du login et du mot de passe
    /// </summary>
    public class clsMiccomptewebUserNewPassword
    {
        #region Les Propriétés
        public string SL_LOGIN { get; set; }
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
        #endregion
    }
}
